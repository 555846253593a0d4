/*
 * Main-menu button that, after global init, registers with ScreensManager and builds its sprites
 * from invokeScreenID. It adds a right icon when isRightIconExists, a foreground icon, and a
 * UILocalize on its label set to localizationKey.
 */
using UnityEngine;

public class MainMenuGridItem : BaseButton
{
	public string iconName;
    public string addRightIconName;
    public string localizationKey;
    public Transform rightIconPlace;
    public Transform FGIconPlace;
    public GameObject atlas;
    public bool isRightIconExists = true;

    protected override void Start()
    {
        // Setup waits for Global.CallAfterInit, since Init uses ScreensManager.instance.
        Global.CallAfterInit(Init);
    }

    protected override void Init()
	{
		ScreensManager.instance.AddShowButtonListener(gameObject);
        if (isRightIconExists)
            SetIcon("main_btn_right_" +  invokeScreenID.ToString(), 0, rightIconPlace);
        SetIcon("main_btn_fg_" +  invokeScreenID.ToString(), 2, FGIconPlace);
		SetLocalizationKey();
	}

    private void SetIcon(string name, int depth,Transform pos)
    {
        UISprite iconSprite = NGUITools.AddWidget<UISprite>(gameObject);
        iconSprite.atlas = atlas.GetComponent<UIAtlas>();
        iconSprite.spriteName = UIHelper.CheckSpriteName(iconSprite.atlas, name);
        iconSprite.depth = depth;
        iconSprite.MakePixelPerfect();
        iconSprite.transform.position = pos.position;
    }

	void SetLocalizationKey()
	{
        UILabel label = GetComponentInChildren<UILabel>();

        UILocalize localize = label.gameObject.AddComponent<UILocalize>();
        if (localize == null)
        {
            RacingLog.Log("Cannot find UILocalize in " + name);
            return;
        }

        localize.key = localizationKey;
	}
}
