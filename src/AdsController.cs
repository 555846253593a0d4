/*
 * Shows one ad after the menu scene finishes loading, unless the tutorial is active. The load
 * callback only sets a flag. A later TryShowAds call clears that flag and starts a coroutine that
 * waits until an ad is ready.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;

public class AdsController : MonoBehaviour
{
	[SerializeField] private string _id;
	[SerializeField] private LevelLoader _levelLoader;
	[SerializeField] private bool _isDebugMode;
	
	private bool _isTryingToShowAds;
	
	private void Start()
    {
		_levelLoader.OnLoadComplete += OnLevelLoadComplete;

        Advertisement.Initialize(_id, _isDebugMode);
    }

	private void OnDestroy()
    {
        if (_levelLoader != null)
        {
			_levelLoader.OnLoadComplete -= OnLevelLoadComplete;
		}
	}
	
	public void TryShowAds()
    {
        // The flag is cleared before the coroutine starts, so each qualifying menu load gives at
        // most one ad, however often TryShowAds is called.
        if (!_isTryingToShowAds)
        {
			return;
		}

		_isTryingToShowAds = false;
		StartCoroutine(ShowAds());
	}
	
	private void OnLevelLoadComplete(string sceneName)
    {
        if (sceneName != "menu_01")
        {
			return;
		}
		if(Global.TutorialManager.IsTutorialActive())
		{
			return;
		}
        _isTryingToShowAds = true;
	}

	private IEnumerator ShowAds()
    {
        Debug.Log("Trying to show ads");

        // Polls once per frame with no timeout until an ad is ready.
        while (!Advertisement.isReady(null))
        {
			yield return null;
		}
		
		Advertisement.Show(null, null);
	}
}
