/*
 * Moves this object every frame so it sits on a chosen side or corner of a reference rectangle,
 * plus pixel and relative offsets. Start moves the serialized widget field into container, finds
 * the UIRoot and camera, decides whether a half-pixel shift applies, then runs Update once so the
 * first placement is immediate. Update fills mRect from the container's panel clip area, the whole
 * virtual screen, the container's widget bounds or the camera's pixel rect. It then picks the
 * anchor point from side, adds the offsets, and converts the point to world space through the
 * camera or the matching transform before writing the position.
 */
using System;

using UnityEngine;

[ExecuteInEditMode, AddComponentMenu("NGUI/UI/AnchorNgui3")]
public class UIAnchorNgui3 : MonoBehaviour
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
        Center
    }

    /// <summary>
    /// True only on the listed Windows and Xbox 360 targets with a GPU below shader level 40; set
    /// in Start and combined with halfPixelOffset in the screen-space branch.
    /// </summary>
    private bool mNeedsHalfPixelOffset;
    public Camera uiCamera;
    public GameObject container;
    public UIAnchorNgui3.Side side;
    public bool halfPixelOffset;
    public Vector2 relativeOffset;
    public Vector2 pixelOffset;
    public bool runOnlyOnce;
    [SerializeField, HideInInspector]
    private UIWidget widgetContainer;
    private Transform mTrans;
    private Animation mAnim;
    private UIRoot mRoot;
    /// <summary>
    /// Reference rectangle, refilled in Update and then read to pick the anchor point; the value
    /// persists between frames.
    /// </summary>
    private Rect mRect;

    public UIAnchorNgui3()
    {
        this.side = UIAnchorNgui3.Side.Center;
        this.halfPixelOffset = true;
        this.relativeOffset = Vector2.zero;
        this.pixelOffset = Vector2.zero;
        this.mRect = default(Rect);
    }

    private void Awake()
    {
        this.mTrans = base.transform;
        this.mAnim = base.animation;
    }

    private void Start()
    {
        // Moves an older serialized widget reference into container and clears it, so this
        // migration happens once per instance.
        if (this.container == null && this.widgetContainer != null)
        {
            this.container = this.widgetContainer.gameObject;
            this.widgetContainer = null;
        }
        this.mRoot = NGUITools.FindInParents<UIRoot>(base.gameObject);
        // The shift applies only on these targets and only below shader level 40 (shader model
        // 4.0), where Direct3D 9 style pixel centres sit half a pixel off.
        this.mNeedsHalfPixelOffset = (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.XBOX360 || Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.WindowsEditor);
        if (this.mNeedsHalfPixelOffset)
        {
            this.mNeedsHalfPixelOffset = (SystemInfo.graphicsShaderLevel < 40);
        }
        if (this.uiCamera == null)
        {
            this.uiCamera = NGUITools.FindCameraForLayer(base.gameObject.layer);
        }
        this.Update();
    }

    private void Update()
    {
        // While an Animation component is playing, the anchor leaves the transform alone so it
        // does not overwrite the animated position.
        if (this.mAnim && this.mAnim.enabled && this.mAnim.isPlaying)
        {
            return;
        }
        bool isScreenRect = false;
        UIWidget widget = (this.container != null) ? this.container.GetComponent<UIWidget>() : null;
        // The panel lookup runs only when container exists; with no container both stay null and
        // the code falls through to the camera rectangle.
        UIPanel panel = (this.container == null && widget == null) ? null : this.container.GetComponent<UIPanel>();
        if (widget != null)
        {
        }
        else
        {
            if (panel != null)
            {
                if (panel.clipping == UIDrawCall.Clipping.None)
                {
                    // An unclipped panel gets the whole screen in UIRoot units. With manualHeight
                    // 720 on a 1280x800 screen, halfScale is 0.45, giving x from -576 to 576 and y
                    // from -360 to 360, so the height equals manualHeight. Without a root, 0.5
                    // gives plain pixels centred on zero.
                    float halfScale = (this.mRoot != null) ? ((float)this.mRoot.manualHeight / Screen.height * 0.5f) : 0.5f;
                    this.mRect.xMin = -Screen.width * halfScale;
                    this.mRect.yMin = -Screen.height * halfScale;
                    this.mRect.xMax = -this.mRect.xMin;
                    this.mRect.yMax = -this.mRect.yMin;
                }
                else
                {
                    // clipRange holds the centre in x,y and the size in z,w; (0,0,400,300) becomes
                    // a rect from (-200,-150) sized 400x300.
                    Vector4 clipRange = panel.clipRange;
                    this.mRect.x = clipRange.x - clipRange.z * 0.5f;
                    this.mRect.y = clipRange.y - clipRange.w * 0.5f;
                    this.mRect.width = clipRange.z;
                    this.mRect.height = clipRange.w;
                }
            }
            else
            {
                if (this.container != null)
                {
                    Transform parent = base.transform.parent;
                    // Bounds of the container's widgets, measured relative to this object's parent
                    // when it has one, otherwise relative to the container itself.
                    Bounds bounds = (parent != null) ? NGUIMath.CalculateRelativeWidgetBounds(parent, this.container.transform) : NGUIMath.CalculateRelativeWidgetBounds(this.container.transform);
                    this.mRect.x = bounds.min.x;
                    this.mRect.y = bounds.min.y;
                    this.mRect.width = bounds.size.x;
                    this.mRect.height = bounds.size.y;
                }
                else
                {
                    if (!(this.uiCamera != null))
                    {
                        return;
                    }
                    // isScreenRect marks that mRect is in screen pixels, so the point must later go
                    // through the camera rather than through a transform.
                    isScreenRect = true;
                    this.mRect = this.uiCamera.pixelRect;
                }
            }
        }
        // The centre is the default point; for Side.Center it is used unchanged.
        float centerX = (this.mRect.xMin + this.mRect.xMax) * 0.5f;
        float centerY = (this.mRect.yMin + this.mRect.yMax) * 0.5f;
        Vector3 vector = new Vector3(centerX, centerY, 0f);
        if (this.side != UIAnchorNgui3.Side.Center)
        {
            // Horizontal pick: the right column takes xMax, the middle column centreX and the left
            // column xMin.
            if (this.side == UIAnchorNgui3.Side.Right || this.side == UIAnchorNgui3.Side.TopRight || this.side == UIAnchorNgui3.Side.BottomRight)
            {
                vector.x = this.mRect.xMax;
            }
            else
            {
                if (this.side == UIAnchorNgui3.Side.Top || this.side == UIAnchorNgui3.Side.Center || this.side == UIAnchorNgui3.Side.Bottom)
                {
                    vector.x = centerX;
                }
                else
                {
                    vector.x = this.mRect.xMin;
                }
            }
            // The vertical pick mirrors it with y growing upward: top row yMax, middle row
            // centreY, bottom row yMin. TopRight on the -576..576 by -360..360 rect gives (576,
            // 360).
            if (this.side == UIAnchorNgui3.Side.Top || this.side == UIAnchorNgui3.Side.TopRight || this.side == UIAnchorNgui3.Side.TopLeft)
            {
                vector.y = this.mRect.yMax;
            }
            else
            {
                if (this.side == UIAnchorNgui3.Side.Left || this.side == UIAnchorNgui3.Side.Center || this.side == UIAnchorNgui3.Side.Right)
                {
                    vector.y = centerY;
                }
                else
                {
                    vector.y = this.mRect.yMin;
                }
            }
        }
        float width = this.mRect.width;
        float height = this.mRect.height;
        // relativeOffset is a fraction of the rect size: -0.1 across a 1152-wide rect moves the
        // point 115.2 units left, on top of pixelOffset.
        vector.x += this.pixelOffset.x + this.relativeOffset.x * width;
        vector.y += this.pixelOffset.y + this.relativeOffset.y * height;
        if (isScreenRect)
        {
            // Whole-pixel rounding applies only for orthographic cameras; the optional half-pixel
            // shift moves the point left and up.
            if (this.uiCamera.orthographic)
            {
                vector.x = Mathf.Round(vector.x);
                vector.y = Mathf.Round(vector.y);
                if (this.halfPixelOffset && this.mNeedsHalfPixelOffset)
                {
                    vector.x -= 0.5f;
                    vector.y += 0.5f;
                }
            }
            // Takes the object's current camera-space depth, so ScreenToWorldPoint returns a point
            // at the same distance from the camera, which matters for a perspective camera.
            vector.z = this.uiCamera.WorldToScreenPoint(this.mTrans.position).z;
            vector = this.uiCamera.ScreenToWorldPoint(vector);
        }
        else
        {
            // The local point is rounded before it is carried into world space through the panel
            // transform or the container's parent; a container without a parent leaves the point
            // as it is.
            vector.x = Mathf.Round(vector.x);
            vector.y = Mathf.Round(vector.y);
            if (panel != null)
            {
                vector = panel.cachedTransform.TransformPoint(vector);
            }
            else
            {
                if (this.container != null)
                {
                    Transform parent2 = this.container.transform.parent;
                    if (parent2 != null)
                    {
                        vector = parent2.TransformPoint(vector);
                    }
                }
            }
            // Keeps the existing depth so only x and y change.
            vector.z = this.mTrans.position.z;
        }
        // Writes only on change, so an unmoved anchor leaves the transform untouched.
        if (this.mTrans.position != vector)
        {
            this.mTrans.position = vector;
        }
        // In play mode runOnlyOnce removes the component after this placement; in the editor it
        // keeps running.
        if (this.runOnlyOnce && Application.isPlaying)
        {
            UnityEngine.Object.Destroy(this);
        }
    }
}
