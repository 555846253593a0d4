/*
 * Downloads the menu asset bundle from the static server, then loads its scene. Meanwhile OnGUI
 * draws the preloader image and a red progress bar.
 */
using System.Collections;
using UnityEngine;

public class Preloader : MonoBehaviour
{
    public Texture preloaderImage; 

	private Texture2D progressBarTexture;

    private WWW www;

	void Awake()
	{
		// A 1×1 solid red texture that DrawTexture stretches into the bar.
		progressBarTexture = new Texture2D(1, 1, TextureFormat.RGB24, false);
		progressBarTexture.wrapMode = TextureWrapMode.Repeat;
		progressBarTexture.SetPixel(0, 0, new Color(0.84f, 0f, 0f, 1));		
		progressBarTexture.Apply();
	}

    void Start()
    {
		StartCoroutine("LoadGame");
    }

    IEnumerator LoadGame()
    {
        string url = Global.StaticServerUrl + "/menu_01.unity3d";
        
        // Version 1 lets a cached copy be reused while the version number stays the same.
        www = WWW.LoadFromCacheOrDownload(url, 1);
        yield return www;

        // On error the message is logged and the preloader stays on screen.
        if (www.error != null)
        {
            RacingLog.LogError("Can't load scene " + url + ": " + www.error);
            yield break;
        }
        
        // The bundle's scene can be loaded only once the bundle itself is read.
        AssetBundle bundle = www.assetBundle;
        Application.LoadLevel("menu_01");
    }

    void OnGUI()
    {
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), preloaderImage);
		
		float progress = (www == null) ? 0f : www.progress;
		// The rect is a fraction of the screen: at 1280 wide the bar starts near x 232 and reaches
		// about 810 pixels wide at progress 1.
		GUI.DrawTexture(new Rect(Screen.width / 5.52f, Screen.height / 1.22f, Screen.width / 1.58f * progress, Screen.height / 140.5f), progressBarTexture);
    }
}
