/*
 * OK popup with a progress bar driven by a 0..1 fraction.
 */
using UnityEngine;

public class ProgressBarPopupWindow : OkPopupWindow
{
    public UISlider slider;
    public UILabel sliderLabel;

    public void SetProgressBarValue(float val)
    {
        // Both ends are inclusive: 0 and 1 are accepted.
        if(val < 0 || val > 1)
        {
            RacingLog.LogError("SetProgressBarValue parameter must be >0 and <1");
            return;
        }
        // Maps 0..1 onto 0.025..1 so the bar is never fully empty; e.g. 0.5 gives 0.5125. The
        // label truncates, so 0.999 shows 99%.
        slider.sliderValue = Mathf.Lerp(0.025f, 1.0f, val);
        sliderLabel.text = (int)(val * 100) + "%";
    }
}
