// Stand-in for NGUI: Localization (`key = value` lines of the language's text file under Resources, the choice kept in PlayerPrefs) and UILocalize
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
	private static Localization mInstance;
	private string mLanguage;
	private Dictionary<string, string> mDictionary = new Dictionary<string, string>();

	public static Localization instance
	{
		get
		{
			if (mInstance == null)
			{
				GameObject go = new GameObject("Localization");
				UnityEngine.Object.DontDestroyOnLoad(go);
				mInstance = go.AddComponent<Localization>();
			}
			return mInstance;
		}
	}

	public string currentLanguage
	{
		get
		{
			return this.mLanguage;
		}
		set
		{
			if (value != this.mLanguage)
			{
				this.Load(value);
				PlayerPrefs.SetString("Language", value);
				// Tells the UI, as NGUI does, so that each label takes the new language.
				foreach (GameObject go in EngineLoop.objects.ToArray())
				{
					if (go.activeInHierarchy)
					{
						go.SendMessage("OnLocalize", this, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}
	}

	private void Awake()
	{
		if (mInstance == null)
		{
			mInstance = this;
		}
		this.Load(PlayerPrefs.GetString("Language", "English"));
	}

	public string Get(string key)
	{
		string value;
		return this.mDictionary.TryGetValue(key, out value) ? value : key;
	}

	private void Load(string language)
	{
		this.mLanguage = language;
		this.mDictionary.Clear();
		TextAsset asset = Resources.Load(language) as TextAsset;
		if (asset == null)
		{
			return;
		}
		foreach (string line in asset.text.Split('\n'))
		{
			int eq = line.IndexOf('=');
			if (eq > 0)
			{
				this.mDictionary[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
			}
		}
	}
}

public class UILocalize : MonoBehaviour
{
	public string key;
	private bool mStarted;

	private void OnEnable()
	{
		if (this.mStarted)
		{
			this.Localize();
		}
	}

	private void Start()
	{
		this.mStarted = true;
		this.Localize();
	}

	private void OnLocalize(Localization loc)
	{
		this.Localize();
	}

	public void Localize()
	{
		UILabel label = base.GetComponent<UILabel>();
		// Only a UILabel is set here, while NGUI's UILocalize also sets a UIInput's default text
		// or a UISprite's sprite name.
		if (label != null && !string.IsNullOrEmpty(this.key))
		{
			label.text = Localization.instance.Get(this.key);
		}
	}
}
