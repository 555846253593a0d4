/*
 * Loads a remote image into a mesh's material: assigning a different imageUrl stops any running
 * download and starts a new one, while reassigning the current URL does nothing.
 */
using UnityEngine;
using System.Collections;

public class AvatarView : MonoBehaviour
{
	string url = "http://images.earthcam.com/ec_metros/ourcams/fridays.jpg";
	public MeshRenderer view;

	public string imageUrl
	{
		get { return url; }
		set
		{
			if( value != url )
			{
				url = value;
				
				StopAllCoroutines();
				StartCoroutine( LoadImage() );
			}
		}
	}

	IEnumerator LoadImage()
	{
		RacingLog.Log( "Start loading image: " + url );
		WWW www = new WWW( url );
		yield return www;
		view.material.mainTexture = www.texture;
	}
}
