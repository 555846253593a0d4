/*
 * On Awake, instantiates each listed Resources prefab in list order, then the Main prefab at the
 * origin with no rotation.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourceSpawner : MonoBehaviour {

	public List<string> prefabNames;

	private string mainPrefabName = "Main";

	void Awake() {
		for(var i = 0; i < prefabNames.Count; i++) {
			Instantiate(Resources.Load(prefabNames[i]));
		}

		Instantiate(Resources.Load(mainPrefabName), Vector3.zero, Quaternion.identity);
	}

}
