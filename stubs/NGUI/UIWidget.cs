// Stand-in for NGUI: the widgets (UIWidget, UILabel, UISprite, UISlicedSprite, UITexture), which keep their values and draw nothing
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;
	public Material material;
	public Texture mainTexture;
	public Vector2 pivotOffset;
	public Vector2 relativeSize = Vector2.one;

	public float alpha
	{
		get { return this.color.a; }
		set { this.color.a = value; }
	}

	public Transform cachedTransform
	{
		get { return base.transform; }
	}

	public void MakePixelPerfect()
	{
		// Only position x and y are rounded; NGUI also rounds z and the scale.
		Vector3 pos = base.transform.localPosition;
		base.transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), pos.z);
	}
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
}

public class UISlicedSprite : UISprite
{
}

public class UITexture : UIWidget
{
}
