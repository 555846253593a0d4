using UnityEngine;

// fixes a problem with Unity tweens where it may try to access an inactive transform
public class ActivateChildren : MonoBehaviour {

	void Awake() {
		// Direct children only. Grandchildren keep their own active state.
		for (int i = 0; i < transform.childCount; i++) {
			transform.GetChild(i).gameObject.SetActive(true);
		}
	}
}
