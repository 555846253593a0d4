/*
 * At Start, places Main's audio listener at the player's position, then sets its local position to
 * Vector3.up.
 */
using UnityEngine;

public class AudioListenerAligner : MonoBehaviour {
	
	private void Start () {
		var audioListener = Main.instance.audioListener;
		audioListener.position = Main.instance.player.transform.position;
		audioListener.localPosition = Vector3.up;
	}
	
}
