// Stand-in for NGUI: cameras, roots, panels and their helpers (UICamera, UIRoot, UIPanel, UIDrawCall, UIStretch, UIAtlas with its sprite list, UIDraggablePanel, UIDragPanelContents), which keep values only
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	private static UICamera mMain;
	public bool useMouse = true;
	public bool useTouch = true;
	public bool useKeyboard = true;
	public bool useController = true;

	public static Camera mainCamera
	{
		get { return (mMain != null) ? mMain.camera : null; }
	}

	private void Awake()
	{
		// Only the first UICamera to wake is kept, even if it is later disabled; NGUI's mainCamera
		// skips disabled cameras and takes the first enabled one.
		if (mMain == null)
		{
			mMain = this;
		}
	}
}

public class UIRoot : MonoBehaviour
{
	public bool automatic = true;
	public int manualHeight = 720;
}

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping
	{
		None
	}
}

public class UIPanel : MonoBehaviour
{
	public UIDrawCall.Clipping clipping;
	public Vector4 clipRange;

	public Transform cachedTransform
	{
		get { return base.transform; }
	}
}

public class UIStretch : MonoBehaviour
{
	public enum Style
	{
		Both
	}

	public Camera uiCamera;
	public UIStretch.Style style;
}

public class UIAtlas : MonoBehaviour
{
	public class Sprite
	{
		public string name;
	}

	public List<UIAtlas.Sprite> spriteList = new List<UIAtlas.Sprite>();

	public UIAtlas.Sprite GetSprite(string name)
	{
		return this.spriteList.Find(sprite => sprite.name == name);
	}
}

public class UIDraggablePanel : MonoBehaviour
{
	public bool repositionClipping;
}

public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;

	protected void Start()
	{
		if (this.draggablePanel == null)
		{
			this.draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(base.gameObject);
		}
	}
}
