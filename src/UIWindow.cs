/*
 * Lays out a rectangle inside a parent rectangle, which is the nearest UIWindow above it or, for a
 * top-level window, the camera's pixel rect converted into this object's local space. Update
 * copies the parent rect and sizes it as a fraction of the space left after the offsets, as an
 * absolute size, or as the largest rect of size's proportion that fits. It then aligns the rect to
 * side and applies that side's offsets. Other windows and stretchers read the result through
 * pixelRect, so nested windows chain their layout from the top down.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIWindow : MonoBehaviour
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

    public UIWindow.Side side;
    public bool horizontalSizeAbsolute;
    public bool verticalSizeAbsolute;
    public bool insideWithProportion;
    public int downOffset;
    public int upOffset;
    public int leftOffset;
    public int rightOffset;
    public bool debugEnabled;
    public Vector2 size = Vector2.one;
    public Color debugColor = UnityEngine.Color.cyan;
    private Camera uiCamera;
    private UIWindow parent;
    private UIRoot mRoot;
    private Rect rect;
    private bool isRectValid;
    private Rect parentRectEditor;

    /// <summary>
    /// Outside play mode the getter recomputes on every read; in play mode it recomputes only until
    /// the first layout and afterwards returns the value from the latest Update.
    /// </summary>
    public Rect pixelRect
    {
        get
        {
            if (!this.isRectValid || !Application.isPlaying)
            {
                this.Update();
            }
            return this.rect;
        }
    }

    private void OnEnable()
    {
        this.ResolveDependences();
    }

    private void ResolveDependences()
    {
        // The parent window search starts at the transform's parent, not at this object.
        Transform parent = base.transform.parent;
        if (this.parent == null && parent != null)
        {
            this.parent = NGUITools.FindInParents<UIWindow>(parent.gameObject);
        }
        if (this.uiCamera == null)
        {
            if (parent != null)
            {
                // Without a UICamera above the window, the camera that draws its layer is used.
                UICamera parentCamera = NGUITools.FindInParents<UICamera>(parent.gameObject);
                this.uiCamera = parentCamera != null ? parentCamera.camera : NGUITools.FindCameraForLayer(base.gameObject.layer);
            }
            else
            {
                this.uiCamera = NGUITools.FindCameraForLayer(base.gameObject.layer);
            }
        }
        if (this.mRoot == null)
        {
            this.mRoot = NGUITools.FindInParents<UIRoot>(base.gameObject);
        }
    }

    private Rect parentRect
    {
        get
        {
            return this.GetParentRect(true);
        }
    }

    private Rect GetParentRect(bool useCache)
    {
        // A top-level window keeps parent null, so the lookups run again on every call.
        if (this.uiCamera == null || this.parent == null)
        {
            this.ResolveDependences();
        }
        if (this.parent != null)
        {
            return this.parent.pixelRect;
        }
        Rect cameraRect = default(Rect);
        // With a zero-width camera rect the result is an empty rect at the origin.
        if (!Mathf.Approximately(this.uiCamera.pixelRect.width, 0f))
        {
            // Camera pixel corners go to world space and then into this transform's local space,
            // so a top-level rect is measured in this object's local space.
            Vector3 worldMin = this.uiCamera.ScreenToWorldPoint(this.uiCamera.pixelRect.min);
            Vector3 worldMax = this.uiCamera.ScreenToWorldPoint(this.uiCamera.pixelRect.max);
            cameraRect.min = base.transform.InverseTransformPoint(worldMin);
            cameraRect.max = base.transform.InverseTransformPoint(worldMax);
        }
        return cameraRect;
    }

    private void Update()
    {
        // parentRect is a property: each read below runs GetParentRect again rather than reusing
        // this copy.
        this.rect = this.parentRect;
        if (this.insideWithProportion)
        {
            // Proportional fit: a parent of 1000x600 with each offset at 50 leaves 900x500, and
            // size (4,3) gives height 500 and width 666.7, which fits; a wider aspect would be
            // clamped to width 900.
            float aspect = this.size.x / this.size.y;
            float freeWidth = this.rect.width - (this.leftOffset + this.rightOffset);
            float freeHeight = this.rect.height - (this.downOffset + this.upOffset);
            this.rect.height = freeHeight;
            this.rect.width = this.rect.height * aspect;
            if (freeWidth < this.rect.width)
            {
                this.rect.width = freeWidth;
                this.rect.height = this.rect.width / aspect;
            }
        }
        else
        {
            if (this.horizontalSizeAbsolute)
            {
                this.rect.width = this.size.x;
            }
            else
            {
                // A relative size is a fraction of the space left after both offsets: size.x 0.5,
                // width 1000 and offsets 50+50 give 450.
                float freeWidth = this.rect.width - (this.leftOffset + this.rightOffset);
                this.rect.width = this.size.x * freeWidth;
            }
            if (this.verticalSizeAbsolute)
            {
                this.rect.height = this.size.y;
            }
            else
            {
                float freeHeight = this.rect.height - (this.downOffset + this.upOffset);
                this.rect.height = this.size.y * freeHeight;
            }
        }
        // Rect y grows upward, so the x,y copied from the parent are its bottom-left. Top sides
        // move y to the parent's top minus the height, right sides move x to the right edge minus
        // the width, and middle rows or columns are centred.
        if (this.side == UIWindow.Side.Top || this.side == UIWindow.Side.TopLeft || this.side == UIWindow.Side.TopRight)
        {
            this.rect.y = this.parentRect.y + this.parentRect.height - this.rect.height;
        }
        if (this.side == UIWindow.Side.Right || this.side == UIWindow.Side.TopRight || this.side == UIWindow.Side.BottomRight)
        {
            this.rect.x = this.parentRect.x + this.parentRect.width - this.rect.width;
        }
        if (this.side == UIWindow.Side.Top || this.side == UIWindow.Side.Center || this.side == UIWindow.Side.Bottom)
        {
            this.rect.x = this.parentRect.center.x - this.rect.width / 2f;
        }
        if (this.side == UIWindow.Side.Left || this.side == UIWindow.Side.Center || this.side == UIWindow.Side.Right)
        {
            this.rect.y = this.parentRect.center.y - this.rect.height / 2f;
        }
        // Only the edges the window sits on get their offsets, pushed inward, and centred axes get
        // none. TopRight at 450x300 in (0,0,1000,600) with rightOffset 50 and upOffset 20 ends at
        // (500,280).
        if (this.side == UIWindow.Side.Bottom || this.side == UIWindow.Side.BottomLeft || this.side == UIWindow.Side.BottomRight)
        {
            this.rect.y += this.downOffset;
        }
        else
        {
            if (this.side == UIWindow.Side.Top || this.side == UIWindow.Side.TopLeft || this.side == UIWindow.Side.TopRight)
            {
                this.rect.y -= this.upOffset;
            }
        }
        if (this.side == UIWindow.Side.TopLeft || this.side == UIWindow.Side.Left || this.side == UIWindow.Side.BottomLeft)
        {
            this.rect.x += this.leftOffset;
        }
        else
        {
            if (this.side == UIWindow.Side.TopRight || this.side == UIWindow.Side.Right || this.side == UIWindow.Side.BottomRight)
            {
                this.rect.x -= this.rightOffset;
            }
        }
        // Marks the rect as computed, so in play mode pixelRect stops forcing a recompute.
        this.isRectValid = true;
    }
}
