/*
 * Grid entry that shows progress on its child slider. It marks selection by switching the
 * background colour and shifting the button right by selectOffsetX.
 */
using UnityEngine;

using S;

public class GridButton : BaseButton
{
    public UISprite background;
    public float selectOffsetX = 7f;

    protected string strID;
    UISlider progress;
    Color defaultBgColor;
    Color selectedBgColor;

    /// <summary>
    /// Without a child UISlider, which Awake looks for, the rate is only logged and ignored.
    /// </summary>
    public void SetRate(float level)
    {
        if (progress == null)
        {
            RacingLog.Log("Can't find progress bar");
            return;
        }
        progress.sliderValue = level;

        UIHelper.Value2Color(progress.foreground.GetComponent<UISlicedSprite>(),level);
    }
    
    protected override void Start()
    {
        base.Start();
        // The background colour at Start becomes the unselected colour that Unselect restores; the
        // selected colour comes from the main menu.
        defaultBgColor = background.color;
        selectedBgColor = MainMenuManager.menuManagerInstance.selectButtonColor;
    }

    public string GetStrID()
    {
        return strID;
    }

    public void Select()
    {
        background.color = selectedBgColor;
        transform.localPosition = new Vector3(selectOffsetX, transform.localPosition.y, transform.localPosition.z);
    }

    public void Unselect()
    {
        background.color = defaultBgColor;
        transform.localPosition = new Vector3(0, transform.localPosition.y, transform.localPosition.z);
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
