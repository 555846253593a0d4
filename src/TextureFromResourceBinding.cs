/*
 * Loads a Texture2D from Resources asynchronously by the bound path and puts it on the sibling
 * UITexture.
 */
using System.Collections;
using UnityEngine;

public class TextureFromResourceBinding : NguiStringBinding 
{
	private UITexture texture;

	string currentResource;

	public override void Awake()
	{
		base.Awake();
		
		texture = GetComponent<UITexture> ();
	}

	protected override void ApplyNewValue(string val)
	{
		// Repeating the current path starts no new load.
		if (currentResource != val) {
			currentResource = val;
			StartCoroutine( LoadTexture (val) );
		}
	}

	IEnumerator LoadTexture( string path )
	{
		ResourceRequest loader = Resources.LoadAsync<Texture2D> (path);

		yield return loader;
		// A path with no Texture2D leaves mainTexture null.
		texture.mainTexture = loader.asset as Texture2D;
	}
}
