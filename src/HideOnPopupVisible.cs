/*
 * Hides ObjectForHide while ScreensManager reports any popup open, checking on every screen
 * change. It shows the object again a quarter second after no popup is open.
 */
using UnityEngine;
using System.Collections;

public class HideOnPopupVisible : MonoBehaviour
{
    public GameObject ObjectForHide;

    private ScreensManager _screensManager;


    private void Start ()
	{
        _screensManager = ScreensManager.instance;
        _screensManager.OnScreenChanged += OnScreenChanged;
    }

    private void OnDestroy()
    {
        if (_screensManager != null)
        {
            _screensManager.OnScreenChanged -= OnScreenChanged;
        }
    }

    private void OnScreenChanged(ScreensManager.SCREEN screen)
    {
        // Showing is delayed and then rechecked, so a popup opened within 0.25 s keeps the object
        // hidden. The coroutine can only start while this object is active in the hierarchy.
        if (!_screensManager.IsAnyPopupOpened && this.gameObject.activeInHierarchy)
        {
            StartCoroutine(DelayedShow());
        }
        else if (_screensManager.IsAnyPopupOpened)
        {
            ObjectForHide.SetActive(!_screensManager.IsAnyPopupOpened);
        }
    }

    IEnumerator DelayedShow()
    {
        yield return new WaitForSeconds(0.25f);
        ObjectForHide.SetActive(!_screensManager.IsAnyPopupOpened);
    }
}
