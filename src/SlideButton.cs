/*
 * Slider-backed button that holds a string ID and a category; SetRate tints the progress bar
 * according to the level.
 */
using UnityEngine;

public class SlideButton : MonoBehaviour
{
    UISlider progress;
    string id;
    string category;

    public void SetRate(float level)
    {
        // The progress slider is looked up in Awake; without one, the rate is only logged and
        // ignored.
        if (progress == null) {
        	RacingLog.Log("Can't find progress bar");
        	return;
        }
        progress.sliderValue = level;

        Vector3 clr = new Vector3();
        // The colour runs from red to yellow over the first half of the range and from yellow to
        // green over the second: 0.25 gives (1, 0.5, 0) and 0.75 gives (0.5, 1, 0).
        if (level <= 0.5)
            clr = Vector3.Lerp(new Vector3(1f, 0, 0), new Vector3(1, 1, 0), level * 2);
        else
            clr = Vector3.Lerp(new Vector3(1f, 1, 0), new Vector3(0f, 1, 0), (level - 0.5f) * 2);
        var buttonColor = new Color(clr.x, clr.y, clr.z);

        progress.foreground.GetComponent<UISlicedSprite>().color = buttonColor;
    }

    public string GetCategory()
    {
        return category;
    }

    public void SetCategory(string newCat)
    {
         category = newCat;
    }

    public string GetID()
    {
        return id;
    }

    public void SetID(string newId)
    {
        id = newId;
    }

    // Use this for initialization
    void Awake()
    {
        progress = GetComponentInChildren<UISlider>();
    }

    // Update is called once per frame
    void Update()
    {
      

    }
}
