/*
 * Gives this renderer its own copy of the assigned material and registers that copy with
 * ReflectionFx.
 */
using UnityEngine;

public class ReflectionFxRegisterMaterial : MonoBehaviour
{
	public Material material;
	
	// Use this for initialization
	void Start ()
	{
		// The clone keeps changes from reaching the shared material asset.
		GetComponent<Renderer>().material = Object.Instantiate(material) as Material;
		ReflectionFx.instance.reflectiveMaterials.Add(GetComponent<Renderer>().material);
	}
}
