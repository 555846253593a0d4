/*
 * Caches its transform and draws a blue one-unit sphere with a forward ray as an editor gizmo; the
 * gizmo fills the cache itself, since it can draw before Start.
 */
using UnityEngine;

public class RestorePoint : MonoBehaviour {
	public Transform cachedTransform { get; private set; }


	void Start() {
		cachedTransform = transform;
	}

	
	void OnDrawGizmos() {
		if (cachedTransform == null) {
			cachedTransform = transform;
		}

		Gizmos.color = Color.blue;
		Gizmos.DrawSphere(cachedTransform.position, 1f);
		Gizmos.DrawRay(cachedTransform.position, cachedTransform.forward);
	}
}
