/*
 * Scales this object every frame to fit a UIWindow's rectangle, or the camera's pixel rect when no
 * window is set. OnEnable finds the camera drawing this layer and, when a tag is given, takes the
 * UIWindow from the object carrying that tag. Update reads the rectangle, derives the x and y
 * scale by style and writes the scale only when it changed; z is never touched.
 */
using UnityEngine;

[AddComponentMenu("NGUI/UI/Stretch"), ExecuteInEditMode]
public class UIStretchWindow : MonoBehaviour
{
    public enum Style
    {
        None,
        Horizontal,
        Vertical,
        Both,
        BasedOnHeight,
        BasedOnWidth,
        Inside,
        Outside
    }

    /// <summary>
    /// Private and not serialized, so it comes from the layer lookup in OnEnable.
    /// </summary>
    private Camera uiCamera;
    public UIWindow uiWindow;
    public UIStretchWindow.Style style;
    public Vector2 relativeSize;
    public bool isCameraSizeBased;
    public string uiWindowTag = string.Empty;
    private Transform mTrans;

    public UIStretchWindow()
    {
        this.relativeSize = Vector2.one;
        this.isCameraSizeBased = true;
    }

    private void OnEnable()
    {
        if (this.uiCamera == null)
        {
            this.uiCamera = NGUITools.FindCameraForLayer(base.gameObject.layer);
        }
        // A tag that matches no object keeps the window assigned in the inspector.
        if (this.uiWindowTag != string.Empty)
        {
            GameObject taggedObject = GameObject.FindGameObjectWithTag(this.uiWindowTag);
            if (taggedObject != null)
            {
                this.uiWindow = taggedObject.GetComponent<UIWindow>();
            }
        }
    }

    private void Update()
    {
        if (this.uiCamera != null && this.style != UIStretchWindow.Style.None)
        {
            if (this.mTrans == null)
            {
                this.mTrans = base.transform;
            }
            Rect rect;
            if (this.uiWindow != null)
            {
                // UIWindow.pixelRect recomputes the window if it has not been laid out yet, or
                // whenever it is outside play mode.
                rect = this.uiWindow.pixelRect;
            }
            else
            {
                rect = this.uiCamera.pixelRect;
            }
            float width = rect.width;
            float height = rect.height;
            Vector3 localScale = this.mTrans.localScale;
            if (this.style == UIStretchWindow.Style.Inside)
            {
                // Inside fits the relativeSize proportion within the rect, starting at full height
                // and shrinking to the width if too wide. With 16:9 in an 800x600 rect, height 600
                // needs width 1066.7, so width becomes 800 and height 450. Only the ratio of
                // relativeSize matters here.
                float aspect = this.relativeSize.x / this.relativeSize.y;
                localScale.y = height;
                localScale.x = localScale.y * aspect;
                if (width < localScale.x)
                {
                    localScale.x = width;
                    localScale.y = localScale.x / aspect;
                }
            }
            else
            {
                if (this.style == UIStretchWindow.Style.Outside)
                {
                    // Outside covers the rect instead: in a 1000x500 rect with 16:9, height 500
                    // gives width 888.9, which is too narrow, so width becomes 1000 and height
                    // 562.5.
                    float aspect = this.relativeSize.x / this.relativeSize.y;
                    localScale.y = height;
                    localScale.x = localScale.y * aspect;
                    if (width > localScale.x)
                    {
                        localScale.x = width;
                        localScale.y = localScale.x / aspect;
                    }
                }
                else
                {
                    if (this.style == UIStretchWindow.Style.BasedOnHeight)
                    {
                        // Both axes follow one dimension, so relativeSize keeps its proportion:
                        // BasedOnHeight with (2,1) in a 500-high rect gives 1000x500.
                        localScale.x = this.relativeSize.x * height;
                        localScale.y = this.relativeSize.y * height;
                    }
                    else
                    {
                        if (this.style == UIStretchWindow.Style.BasedOnWidth)
                        {
                            localScale.x = this.relativeSize.x * width;
                            localScale.y = this.relativeSize.y * width;
                        }
                        else
                        {
                            // Horizontal sets only x, Vertical only y and Both sets both.
                            if (this.style == UIStretchWindow.Style.Both || this.style == UIStretchWindow.Style.Horizontal)
                            {
                                localScale.x = this.relativeSize.x * width;
                            }
                            if (this.style == UIStretchWindow.Style.Both || this.style == UIStretchWindow.Style.Vertical)
                            {
                                localScale.y = this.relativeSize.y * height;
                            }
                        }
                    }
                }
            }
            if (this.mTrans.localScale != localScale)
            {
                this.mTrans.localScale = localScale;
            }
        }
    }
}
