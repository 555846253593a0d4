/*
 * Spawns the logo prefab as a child at zero local position and unit scale on Start; subclasses
 * call base.Start first.
 */
using UnityEngine;

public class LoadingScreenBase : MonoBehaviour
{
	public GameObject logoPrefab;
	// Use this for initialization
	protected virtual void Start()
	{
		var logo = Instantiate(logoPrefab) as GameObject;
		var t = logo.transform;
		t.parent = transform;
		t.localPosition = Vector3.zero;
		t.localScale = Vector3.one;
	}
}
