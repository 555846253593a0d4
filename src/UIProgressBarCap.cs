/*
 * Holds a slider, a sprite, two minimal sizes and a threshold that defaults to 0.1; no method here
 * reads them.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIProgressBarCap : MonoBehaviour
{
    public UISlider progressBar;
    public UISprite scaledObject;
    public int minimalX;
    public int minimalY;
    public float sliderValueWhenFullScale;

    public UIProgressBarCap()
    {
        this.sliderValueWhenFullScale = 0.1f;
    }

    private void Update()
    {
    }
}
