/*
 * Scales this object every frame from the camera's pixel rect size, multiplied by the camera's
 * orthographic size and relativeSize, in one of several styles. OnEnable finds the camera and
 * UIRoot and records the orthographic size. Update converts the screen size to UIRoot units when
 * the root is not automatic and computes the new scale. In BasedOnRatio mode it compares against
 * the recorded size to react to camera zoom.
 */
using UnityEngine;

[ExecuteInEditMode, AddComponentMenu("NGUI/UI/Stretch")]
public class UIStretchCustom : MonoBehaviour
{
    public enum Style
    {
        None,
        Horizontal,
        Vertical,
        Both,
        BasedOnHeight,
        BasedOnRatio
    }

    public Camera uiCamera;
    public UIStretchCustom.Style style;
    public Vector2 relativeSize;
    public bool isCameraSizeBased;
    private Transform mTrans;
    private UIRoot mRoot;
    /// <summary>
    /// Orthographic size seen on the previous BasedOnRatio frame, kept so a change can be detected.
    /// </summary>
    private float lastCamSize;

    public UIStretchCustom()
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
        this.mRoot = NGUITools.FindInParents<UIRoot>(base.gameObject);
        // With no camera drawing its layer the object keeps its scale, as in Update.
        if (this.uiCamera != null)
        {
            // Recording the size here keeps the first frame after enabling from counting as a
            // change.
            this.lastCamSize = this.uiCamera.orthographicSize;
        }
    }

    private void Update()
    {
        if (this.uiCamera != null && this.style != UIStretchCustom.Style.None)
        {
            if (this.mTrans == null)
            {
                this.mTrans = base.transform;
            }
            Rect pixelRect = this.uiCamera.pixelRect;
            float width = pixelRect.width;
            float height = pixelRect.height;
            // Converts pixels to UIRoot units: 1280x800 with manualHeight 720 scales by 0.9 to
            // 1152x720. The height-above-1 check keeps the divisor away from zero.
            if (this.mRoot != null && !this.mRoot.automatic && height > 1f)
            {
                float rootScale = (float)this.mRoot.manualHeight / height;
                width *= rootScale;
                height *= rootScale;
            }
            Vector3 localScale = this.mTrans.localScale;
            // BasedOnHeight ties both axes to the height, so the object keeps its proportions when
            // only the width changes.
            if (this.style == UIStretchCustom.Style.BasedOnHeight)
            {
                localScale.x = this.relativeSize.x * height * this.uiCamera.orthographicSize;
                localScale.y = this.relativeSize.y * height * this.uiCamera.orthographicSize;
            }
            else
            {
                if (this.style == UIStretchCustom.Style.BasedOnRatio)
                {
                    // BasedOnRatio keeps the current x:y proportion and sets x from the width:
                    // relativeSize.x 0.5, width 1152 and orthographic size 1 give x 576, and a
                    // previous scale of 200x100 makes y 288.
                    float aspect = localScale.x / localScale.y;
                    localScale.x = this.relativeSize.x * width * this.uiCamera.orthographicSize;
                    localScale.y = localScale.x / aspect;
                    // When the camera zoom changed since the last frame, this logs the new values
                    // and asks an attached UISprite to make itself pixel perfect.
                    if (this.lastCamSize != this.uiCamera.orthographicSize)
                    {
                        RacingLog.Log("CamSize changed. Recalculating: relativeSize.x (" + this.relativeSize.x + ") * screenWidth (" + width + ") * camSize (" + this.uiCamera.orthographicSize + ") = " + localScale.x);
                        if (base.GetComponent<UISprite>() != null)
                        {
                            base.GetComponent<UISprite>().MakePixelPerfect();
                        }
                    }
                    this.lastCamSize = this.uiCamera.orthographicSize;
                }
                else
                {
                    // Horizontal sets only x, Vertical only y and Both sets each; the untouched
                    // axis and z keep their current values.
                    if (this.style == UIStretchCustom.Style.Both || this.style == UIStretchCustom.Style.Horizontal)
                    {
                        localScale.x = this.relativeSize.x * width * this.uiCamera.orthographicSize;
                    }
                    if (this.style == UIStretchCustom.Style.Both || this.style == UIStretchCustom.Style.Vertical)
                    {
                        localScale.y = this.relativeSize.y * height * this.uiCamera.orthographicSize;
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
