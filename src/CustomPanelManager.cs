/*
 * Shows and hides one NGUI screen or popup, with an optional animation on windowRoot. Awake sets
 * the object's active state from isEnabled and registers the panel with ScreensManager as either a
 * popup or a screen. Show and Hide are guarded by isActiveNow, so a repeated call does nothing.
 * Both turn menu input off while the window animates, and the matching Process coroutine waits the
 * clip length before turning input back on and firing the finish callback. Hide waits until the
 * end of the frame, plays the show clip backward, then destroys, disables or deactivates the
 * window.
 */
using UnityEngine;
using System.Collections;

public class CustomPanelManager : MonoBehaviour
{
	public ScreensManager.SCREEN id;
	public bool isEnabled = false;
	public bool isInitialPanel = false;
    public bool playShowAnimOnStart = false;
	public bool isLoadingScreen = false;
	public bool isBackButtonActive = true;
	public GameObject windowRoot; //root with animations;
	public bool isDeleteOnHide = true;

	public bool isPopUp = false;
	
	public string animShowName = "PopUp";

	public bool disableWhilePlayingShowAnim = true;
	
	public bool isAllowToShowInfo = false;
	
	public UIPanel panelToHide = null;
 
	private Animation windowAnim;
	private GameObject menuMng;
	private bool isActiveNow = false;
	
	private BaseSideSelectManager gridManager;
	
	void Awake()
	{
		NGUITools.SetActive(gameObject,isEnabled);

		windowAnim = windowRoot.GetComponent<Animation>();
	
		menuMng = GameObject.FindGameObjectWithTag("MenuManager");
	
		if (menuMng==null)
		{
			RacingLog.LogError("Can't find MenuManager by tag");
		}

		if(isPopUp)
		{
			ScreensManager.instance.popups.Add(this);
		}
		else
		{
			ScreensManager.instance.screens.Add(this);	
		}
		
		
		gridManager = gameObject.GetComponent<BaseSideSelectManager>();
	}

	void Start()
	{
        if (playShowAnimOnStart)
        {
            Show();
        }
        // An initial panel counts as already shown, so a later Show returns at once while Hide
        // goes ahead.
        if(isInitialPanel)
        {
            isActiveNow = true;
        }
	}

    public System.Action OnShowAnimFinish;
    public System.Action OnHideAnimFinish;
    public System.Action OnHideAnimStart;
    public System.Action OnShowAnimStart;

	public void Show()
	{
        if (isActiveNow)
        {
            return;
        }
        
		// Child colliders stay off until the show animation ends, so clicks cannot reach a
		// half-shown window.
		if(disableWhilePlayingShowAnim)
		{
			ToggleColliders(false);
		}
		
		MainMenuManager.menuManagerInstance.EnableInput(false);
	
		// When panelToHide is set, only that panel is enabled and the GameObject's active state is
		// left as it is.
		if(panelToHide!=null)
		{
			panelToHide.enabled = true;
		}
		else
		{
			NGUITools.SetActive(gameObject,true);
		}
	
		if(windowAnim == null)
		{
			windowAnim = windowRoot.GetComponent<Animation>();
		}
	
		if(windowAnim != null)
		{
			UIHelper.SetAnimationDir(windowAnim, UIHelper.AnimDir.FORWARD);
			windowAnim.Play(animShowName, PlayMode.StopAll);
			
			// Stopping coroutines here also stops a pending hide, so it cannot finish after this
			// show and deactivate the window.
			StopAllCoroutines();
			StartCoroutine(ProcessAnimShow());
		}
		else
		{
            MainMenuManager.menuManagerInstance.EnableInput(true);
            ActionsUtil.TryCall(OnShowAnimFinish);
			if(disableWhilePlayingShowAnim)
			{
				ToggleColliders(true);
			}
		}
	
		isEnabled = true;
		isActiveNow = true;

        ActionsUtil.TryCall(OnShowAnimStart);
        SendMessage("OnShow", SendMessageOptions.DontRequireReceiver);
    }

	public void Hide()
	{
        if (!isActiveNow)
        {
            return;
        }
        
		MainMenuManager.menuManagerInstance.EnableInput(false);

		isActiveNow = false;
		
		SendMessage("OnHide", gameObject, SendMessageOptions.DontRequireReceiver);
		
		StartCoroutine(DelayedHide());
	}
	
	IEnumerator DelayedHide()
	{
        yield return new WaitForEndOfFrame();
        
		ActionsUtil.TryCall(OnHideAnimStart);
		
		if(windowAnim!=null)
		{
			UIHelper.SetAnimationDir(windowAnim, UIHelper.AnimDir.BACKWARD);
			windowAnim.Play(animShowName, PlayMode.StopAll);
		}
		
		// StartCoroutine cannot start on an inactive object, so in that case the hide is completed
		// directly.
		if (gameObject.activeSelf)
		{
		    StopAllCoroutines();
		    StartCoroutine(ProcessAnimHide());
		}
		else
		{
            DoOnHideDone();
        }
	}
	
	public void OnAllowHide()
	{
		ScreensManager.instance.HideScreen(this);
	}
	
	private IEnumerator ProcessAnimHide()
	{
		if(windowAnim!=null)
		{
			// The backward run lasts as long as the forward clip, so the clip length serves both
			// directions.
			yield return new WaitForSeconds(windowAnim.clip.length);
		}
		
        DoOnHideDone();
	}
	
	private void DoOnHideDone()
	{
		if(isDeleteOnHide)
		{
			DestroyWindow();
		}
		else if(panelToHide!=null)
		{
			panelToHide.enabled = false;
		}
		else
		{
			NGUITools.SetActive(gameObject,false);
		}
								
		// Every hide path ends here, which undoes the EnableInput(false) from Hide.
		MainMenuManager.menuManagerInstance.EnableInput(true);
		
		ActionsUtil.TryCall(OnHideAnimFinish);
    }
	
	private IEnumerator ProcessAnimShow()
	{
        yield return new WaitForSeconds(windowAnim.clip.length);
        // A loading screen keeps menu input off after its show animation.
        if (!isLoadingScreen)
        {
            MainMenuManager.menuManagerInstance.EnableInput(true);
        }
        ActionsUtil.TryCall(OnShowAnimFinish);
		
		if(disableWhilePlayingShowAnim)
		{
			ToggleColliders(true);
		}
	}
	
	public void OnHideAnimEnd()
	{
	}
	
	public bool IsGridAllowHiding()
	{
		if(gridManager!=null)
		{
			return gridManager.IsCanHide();
		}
		
		return true;
	}

	public void DestroyWindow()
	{
		Destroy(windowRoot);
	}

	void PopUp()
	{
	}
	
	/// <summary>
	/// GetComponentsInChildren skips inactive objects, so colliders activated later are not
	/// toggled.
	/// </summary>
	void ToggleColliders(bool isEnable)
	{
		Collider[] colliders;
		colliders = GetComponentsInChildren<Collider>();
		
		foreach(var c in colliders)
		{
			c.enabled = isEnable;
		}
	}
}
