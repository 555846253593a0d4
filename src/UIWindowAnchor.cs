/*
 * Each frame, places its object at a chosen side or corner of a UIWindow's pixel rect, or of the
 * UI camera's when no window is found, plus a fractional offset and a depth. OnEnable finds the
 * window and camera from the parents or the object's layer, and Start can, once, replace the
 * anchoring with a UIStretch. As the class runs in edit mode, this positioning also happens in the
 * editor.
 */
using UnityEngine;

/// <summary>
/// This script can be used to anchor widgets to the specified UIWindow.
/// </summary>
[UnityEngine.ExecuteInEditMode]
public class UIWindowAnchor : MonoBehaviour
{
	public enum Side
    {
        BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center,
	}
	
	[HideInInspector]
	[SerializeField]
	private bool stretchToFill;
	
	private Camera uiCamera;

    public UIWindow uiWindow;

	/// <summary>
	/// Which part of the widget gets anchored.
	/// </summary>
	public Side side = Side.Center;   
	
	/// <summary>
	/// Shifts the widget by half a pixel on Windows platforms when the camera is orthographic.
	/// </summary>
	public bool halfPixelOffset = true;
	
	/// <summary>
	/// Specifies additional offset for widget.
	/// </summary>
	public Vector2 relativeOffset = Vector2.zero;
	
	/// <summary>
	/// Specifies depth offset for widget.
	/// </summary>
	public float depthOffset = 0;
	
	private Transform mTrans;
	private bool mIsWindows;

	void Start()
	{
		if (stretchToFill) {
			// The serialized flag is cleared so the UIStretch is added only once; Start runs after
			// OnEnable, so uiCamera is already resolved here.
			stretchToFill = false;	
			UIStretch stretch = gameObject.AddComponent<UIStretch>();
			stretch.style = UIStretch.Style.Both;
			stretch.uiCamera = uiCamera;
		}
	}

	void OnEnable ()
	{
        ResolveDependences();
		mTrans = transform;
		mIsWindows = Application.platform == RuntimePlatform.WindowsPlayer ||
                     Application.platform == RuntimePlatform.WindowsWebPlayer ||
                     Application.platform == RuntimePlatform.WindowsEditor;

        if (uiCamera == null) {
            uiCamera = NGUITools.FindCameraForLayer (gameObject.layer);
        }
	}

    /// <summary>
    /// Trying to set dependences automatically by fitting pieces of puzzle.
    /// </summary>
    private void ResolveDependences() {
        Transform parent = transform.parent;

        if (uiWindow == null && parent != null) {
            uiWindow = NGUITools.FindInParents<UIWindow>(parent.gameObject);
        }

        // A parent UICamera supplies the camera; with no parent the camera is looked up by layer,
        // and OnEnable retries that lookup if the parent search found none.
        if (uiCamera == null)
        {
            if (parent != null)
            {
                UICamera inParent = NGUITools.FindInParents<UICamera> (parent.gameObject);
                uiCamera = inParent != null ? inParent.camera : null;
            }
            else {
                uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
            }
        }
    }
	
	/// <summary>
	/// Anchor the widget on every update.
	/// </summary>
	
	void Update ()
	{
        if (uiCamera != null)
        {
            Rect rect = uiWindow != null ? uiWindow.pixelRect : uiCamera.pixelRect;

            float cx = (rect.xMin + rect.xMax) * 0.5f;
            float cy = (rect.yMin  + rect.yMax) * 0.5f;
            Vector3 v = new Vector3(cx, cy, depthOffset);
            if (side != Side.Center)
            {
                // Right-hand sides take the right edge, Top and Bottom the centre, the rest the
                // left edge, and vertically likewise; TopRight on an 800 by 600 rect at the origin
                // gives (800, 600).
                if (side == Side.Right || side == Side.TopRight || side == Side.BottomRight)
                    v.x = rect.xMax;
                else if (side == Side.Top || side == Side.Center || side == Side.Bottom)
                    v.x = cx;
                else
                    v.x = rect.xMin;
                if (side == Side.Top || side == Side.TopRight || side == Side.TopLeft)
                    v.y = rect.yMax;
                else if (side == Side.Left || side == Side.Center || side == Side.Right)
                    v.y = cy;
                else
                    v.y = rect.yMin;
            }

            float w = rect.width;
            float h = rect.height;
            // Offsets are fractions of the rect size, so 0.1 on an 800-pixel width moves the point
            // 80 pixels.
            v.x += relativeOffset.x * w;
            v.y += relativeOffset.y * h;
            
            if (uiCamera.orthographic) {
                v.x = Mathf.RoundToInt(v.x);
                v.y = Mathf.RoundToInt(v.y);
            
                if (halfPixelOffset && mIsWindows) {
                    v.x -= 0.5f;
                    v.y += 0.5f;
                }
            }
            
            // With a window the point is transformed from the window's local space; otherwise the
            // camera converts it from screen to world.
            if (uiWindow != null) {
                v = uiWindow.transform.TransformPoint(v);
            }
            else {
                v = uiCamera.ScreenToWorldPoint(v);
            }
            
            if (mTrans.position != v) {
                mTrans.position = v;
            }
		}
	}
}
