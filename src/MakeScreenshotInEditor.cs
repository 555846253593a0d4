/*
 * For test players, F12 saves numbered screenshots screen0.png, screen1.png and so on at normal
 * size.
 */
using UnityEngine;

public class MakeScreenshotInEditor : MonoBehaviour 
{
	int index;

	void Start () 
	{
		if (!Global.IsTestPlayer)
		{
			enabled = false;
		}
	}

	void Update() 
	{
		if (Input.GetKeyDown(KeyCode.F12))
		{
			Application.CaptureScreenshot("screen" + index++ + ".png", 1);
		}
	}
}
