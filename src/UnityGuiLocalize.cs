using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class UnityGuiLocalize : MonoBehaviour
{
    public string key;

    string mLanguage;
    bool mStarted = false;

    void OnLocalize (Localization loc)
	{
		// Re-localizes only when the language has changed since the last pass, so repeated
		// broadcasts for the same language do nothing.
		if (mLanguage != loc.currentLanguage) Localize();
	}

    void OnEnable()
    {
        // Skipped before Start so the first pass happens once, in Start. Later re-enables pick up
        // a language switch made while disabled.
        if (mStarted && Localization.instance != null) Localize();
    }

    void Start()
    {
        mStarted = true;
        if (Localization.instance != null) Localize();
    }

    public void Localize() 
	{
        Localization loc = Localization.instance;
		UnityEngine.UI.Text lbl = GetComponent<UnityEngine.UI.Text>();
		
		// If no localization key has been specified, use the label's text as the key
		if(string.IsNullOrEmpty(mLanguage) && string.IsNullOrEmpty(key) && (lbl != null) ) 
		{
			key = lbl.text;
		}

		// An empty key yields an empty string.
		string val = string.IsNullOrEmpty(key) ? string.Empty : loc.Get(key);

	    if (lbl != null)
	    {
            // HACK: Some of the minigames contains 2 separate Localize components (e.g. UI_LABEL_METERS), 
            // first one is actual UILabel and second one is child UIInput's component.
            // And only one of them should be actually localized, because UIInput use defaultText, from which it initializing its own text.
	        UIInput input = NGUITools.FindInParents<UIInput>(lbl.gameObject);
	        if (input != null && input.label == lbl)
	        {
	            input.defaultText = val;
	        }
	        else
	        {
                lbl.text = val;
	        }
	    }

		// Update the last registered language
		mLanguage = loc.currentLanguage;
	}
}
