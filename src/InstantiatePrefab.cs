/*
 * Spawns the prefab in Awake as a child at the parent's origin with unit scale.
 */
using UnityEngine;

public class InstantiatePrefab : MonoBehaviour 
{
	public GameObject prefab;
	
	void Awake()
	{
		GameObject go = (GameObject)Instantiate(prefab);
		
		go.transform.parent        = transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale    = Vector3.one;
	}
}
