/*
 * Each frame places this object on a corner, edge or centre of a target widget and, if setupScale
 * is set, scales it uniformly from the widget's scale. pivotOffset turns mPivot into fractions of
 * the widget size. These are added to the widget's own pivotOffset and multiplied by its world
 * scale.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UISpriteAnchor : MonoBehaviour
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

    public UIWidget target;
    public UISpriteAnchor.Side mPivot;
    public float targetHeightPx;
    public float targetWidthPx;
    public bool setupScale;

    public UISpriteAnchor()
    {
        this.targetWidthPx = 800f;
        this.setupScale = true;
    }

    /// <summary>
    /// x is 0, 0.5 or 1 from left to right and y is 0, -0.5 or -1 from top to bottom, so
    /// BottomRight gives (1,-1) and the default BottomLeft gives (0,-1).
    /// </summary>
    private Vector2 pivotOffset
    {
        get
        {
            Vector2 result = Vector2.zero;
            if (this.mPivot == UISpriteAnchor.Side.BottomRight || this.mPivot == UISpriteAnchor.Side.Right || this.mPivot == UISpriteAnchor.Side.TopRight)
            {
                result.x = 1f;
            }
            else
            {
                if (this.mPivot == UISpriteAnchor.Side.Center || this.mPivot == UISpriteAnchor.Side.Top || this.mPivot == UISpriteAnchor.Side.Bottom)
                {
                    result.x = 0.5f;
                }
            }
            if (this.mPivot == UISpriteAnchor.Side.Bottom || this.mPivot == UISpriteAnchor.Side.BottomLeft || this.mPivot == UISpriteAnchor.Side.BottomRight)
            {
                result.y = -1f;
            }
            else
            {
                if (this.mPivot == UISpriteAnchor.Side.Center || this.mPivot == UISpriteAnchor.Side.Left || this.mPivot == UISpriteAnchor.Side.Right)
                {
                    result.y = -0.5f;
                }
            }
            return result;
        }
    }

    private void Update()
    {
        // Offsets are multiplied by lossyScale, so they act as fractions of the widget's world
        // size.
        base.transform.position = this.target.cachedTransform.position + new Vector3(this.target.cachedTransform.lossyScale.x * (this.pivotOffset.x + this.target.pivotOffset.x), this.target.cachedTransform.lossyScale.y * (this.pivotOffset.y + this.target.pivotOffset.y), 0f);
        if (this.setupScale)
        {
            // Width wins when both are set: a target scale x of 400 with targetWidthPx 800 gives
            // 0.5 on all axes. With both at zero or below, the scale is left alone.
            if (this.targetWidthPx > 0f)
            {
                base.transform.localScale = Vector3.one * (this.target.transform.localScale.x / this.targetWidthPx);
            }
            else
            {
                if (this.targetHeightPx > 0f)
                {
                    base.transform.localScale = Vector3.one * (this.target.transform.localScale.y / this.targetHeightPx);
                }
            }
        }
    }
}
