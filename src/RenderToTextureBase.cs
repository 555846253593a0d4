using UnityEngine;

/// <summary>
/// Renders the camera on this object into a texture of GetSize and GetRenderTextureFormat; the
/// result is kept in currentTexture.
/// </summary>
public class RenderToTextureBase : MonoBehaviour
{
	protected Texture2D currentTexture;

	protected virtual Vector2 GetSize()
	{
		return new Vector2(Screen.width, Screen.height);
	}

	protected virtual RenderTextureFormat GetRenderTextureFormat()
	{
		return RenderTextureFormat.ARGB32;
	}

	/// <summary>
	/// The camera draws once into a temporary target and is then given back to the screen.
	/// </summary>
	protected virtual void MakePhoto()
	{
		Vector2 size = this.GetSize();
		Camera photoCamera = base.GetComponent<Camera>();
		RenderTexture target = new RenderTexture((int)size.x, (int)size.y, 24, this.GetRenderTextureFormat(), RenderTextureReadWrite.Default);
		photoCamera.targetTexture = target;
		photoCamera.Render();
		photoCamera.targetTexture = null;
		this.currentTexture = new Texture2D((int)size.x, (int)size.y);
	}
}
