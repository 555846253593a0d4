/*
 * Registers this object's transform with Main as the camera target at Start.
 */
using UnityEngine;

public class AttachCameraToMe : MonoBehaviour {

	private void Start () {
		Main.instance.SetCameraTarget(transform);
	}

}
