// Stand-in for the ReflectionFx sample script: keeps the reflective materials registered with it, renders no reflection
using System.Collections.Generic;
using UnityEngine;

public class ReflectionFx : MonoBehaviour
{
	public static ReflectionFx instance;

	public List<Material> reflectiveMaterials = new List<Material>();

	private void Awake()
	{
		instance = this;
	}
}
