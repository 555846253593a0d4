/*
 * Draws two overlaid sliders for one parameter: the current value, and a second value such as a
 * previewed or damaged one. SetValue clamps both to 0..1, puts the shorter bar on top, and colours
 * the visible excess of the longer bar as an increase or a decrease.
 */
using UnityEngine;

public class TuningProgressBar : MonoBehaviour
{
    public UISlider currentBar;
    public UISlider maxBar;
    private UISprite maxBarForeground;
    private UISprite currentBarForeground;

    private Color defaultCurrentColor;
    public Color decreaseBarColor = new Color(255, 0, 0, 255);
    public Color increaseBarColor = new Color(45, 147, 234, 255);

    private void Awake()
    {
        currentBarForeground = currentBar.foreground.gameObject.GetComponent<UISprite>();
        // The default colour is saved so the current bar can be restored after it has shown a
        // decrease.
        defaultCurrentColor = currentBarForeground.color;
        maxBarForeground = maxBar.foreground.gameObject.GetComponent<UISprite>();
    }

    public void SetValue(float cur, float max)
    {
        cur = Mathf.Clamp01(cur);
        max = Mathf.Clamp01(max);

        currentBar.sliderValue = cur;
        maxBar.sliderValue = max;

        // With cur 0.4 and max 0.55, the current bar goes on top in its default colour and
        // 0.4–0.55 of the max bar shows in the increase colour; with cur 0.5 and max 0.4, the max
        // bar goes on top and 0.4–0.5 of the current bar shows in the decrease colour.
        if (max >= cur)
        {
            SwitchBars(maxBarForeground, currentBarForeground);
            maxBarForeground.color = increaseBarColor;
            currentBarForeground.color = defaultCurrentColor;
        }
        else
        {
            SwitchBars(currentBarForeground, maxBarForeground);
            currentBarForeground.color = decreaseBarColor;
            maxBarForeground.color = defaultCurrentColor;
        }

    }

    /// <summary>
    /// The second argument is drawn over the first.
    /// </summary>
    private void SwitchBars(UISprite min, UISprite max)
    {
        max.depth = 2;
        min.depth = 0;
    }

}
