/*
 * Button colouring that ties the enabled state to the object's collider and shows a disabled
 * button as its default colour darkened to 65%.
 */
using UnityEngine;

public class UIButtonExtended : UIButtonColor
{
    protected override void OnEnable()
    {
        // A disabled button is darkened at once instead of running the base enable logic.
        if (this.isEnabled)
        {
            base.OnEnable();
        }
        else
        {
            this.UpdateColor(false, true);
        }
    }

    public bool isEnabled
    {
        get
        {
            Collider collider = base.collider;
            // No collider counts as disabled, and the setter then does nothing.
            return collider && collider.enabled;
        }
        set
        {
            Collider collider = base.collider;
            if (!collider)
            {
                return;
            }
            if (collider.enabled != value)
            {
                collider.enabled = value;
                this.UpdateColor(value, false);
            }
        }
    }

    private void UpdateColor(bool shouldBeEnabled, bool immediate)
    {
        if (tweenTarget)
        {
            // Runs the base Init first if it has not run yet, before defaultColor is read.
            if (!mStarted)
            {
                mStarted = true;
                Init();
            }
            // Only RGB is scaled and alpha is kept, so white (1,1,1,1) becomes (0.65,0.65,0.65,1).
            Color color = defaultColor;
            if (!shouldBeEnabled)
            {
                color.r *= 0.65f;
                color.g *= 0.65f;
                color.b *= 0.65f;
            }
            TweenColor tweenColor = TweenColor.Begin(tweenTarget, 0.15f, color);
            // Immediate mode jumps straight to the final colour and stops the 0.15 s tween.
            if (immediate)
            {
                tweenColor.color = color;
                tweenColor.enabled = false;
            }
        }
    }
}
