/*
 * Repeatedly downloads an image from url and loads each response into a 640x640 ARGB32 texture
 * that Start assigns to the renderer's material.
 */
using UnityEngine;
using System.Collections;

public class RemoteTexture : MonoBehaviour {
    public string url = "http://maps.googleapis.com/maps/api/staticmap?center=1,Example+Street,Example+City&zoom=13&size=1024x768&maptype=terrain&sensor=false";

    IEnumerator Start() {
        renderer.material.mainTexture = new Texture2D(640, 640, TextureFormat.ARGB32, false);
        while (true) {
            WWW www = new WWW(url);
            // Yielding the WWW waits for the download to finish, and the loop then starts the next
            // request with no pause.
            yield return www;
            www.LoadImageIntoTexture((Texture2D)renderer.material.mainTexture);
        }
    }
}
