// Stand-in for Unity's Standard Assets image effects: they keep their settings and draw nothing
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
	public Shader shader;

	private Material _material;

	protected Material material
	{
		get
		{
			if (_material == null)
				_material = new Material(shader);
			return _material;
		}
	}

	/// <summary>
	/// Empty here, unlike Standard Assets, which disables the effect when its shader is
	/// unsupported.
	/// </summary>
	protected virtual void Start()
	{
	}

	protected virtual void OnDisable()
	{
		if (_material != null)
			DestroyImmediate(_material);
	}
}

public class PostEffectsBase : MonoBehaviour
{
}

public class Vignetting : PostEffectsBase
{
	public float intensity;
}

public class ScreenOverlay : PostEffectsBase
{
	public enum OverlayBlendMode
	{
		Multiply
	}

	public OverlayBlendMode blendMode;
	public float intensity;
}

public enum AAMode
{
	SSAA
}

public class AntialiasingAsPostEffect : PostEffectsBase
{
	public AAMode mode;
	public Shader ssaaShader;
}
