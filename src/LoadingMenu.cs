/*
 * Shows loading text for the level loader. Mobile gets a fixed no-progress message; other
 * platforms get a percentage driven by the loader's events and then a completion message.
 */
using UnityEngine;

public class LoadingMenu : MonoBehaviour
{
	public CustomPanelManager loadingMenuPanel;
	
	public UILocalize text;
	
	// Use this for initialization
	void Start ()
    {
        if (Global.instance.IsMobile)
        {
            text.key = "UI_LABEL_LOADING_NOPROGRESS";
            text.Localize();
        }
        else
        {
            // OnDestroy removes a new delegate to the same method, which compares equal to this
            // one and so unhooks it.
            loadingMenuPanel.OnShowAnimFinish += new System.Action(Global.LevelLoader.OnShowLoadingScreen);
            // Shows 0% at once, before the first progress event arrives.
            OnLoadProgress(0f);
            Global.LevelLoader.OnLoadComplete += OnLoadComplete;
            Global.LevelLoader.OnLoadProgress += OnLoadProgress;
        }
	}
	
	private void OnLoadComplete(string sceneName)
	{
		text.key = "UI_LABEL_LOADING_COMPLETE";
        text.Localize();
	}
	
	private void OnLoadProgress(float progress)
	{
        // The cast truncates; for example progress 0.996 gives 99.6 and shows 99.
        var rate = (int)(progress * 100f);
		// The formatted text itself is stored as the key and then localized.
		text.key = string.Format(Localization.instance.Get("UI_LABEL_LOADING"), rate);
		text.Localize();
	}
    
    private void OnDestroy()
    {
        loadingMenuPanel.OnShowAnimFinish -= new System.Action(Global.LevelLoader.OnShowLoadingScreen);
        Global.LevelLoader.OnLoadComplete -= OnLoadComplete;
        Global.LevelLoader.OnLoadProgress -= OnLoadProgress;
    }
}
