/*
 * Shows the player's level number and exp progress bar, and blinks the icon while level-up
 * notifications are pending. After global init it binds to ExpModel's change events, refreshes,
 * and starts blinking if notifications are already waiting. A click first delivers a pending
 * level-up notification; only when none remain does it open the level info popup.
 */
using UnityEngine;

public class ExpView : MonoBehaviour
{
	public UISlider expBar;
	public UILabel levelLabel;
	public GameObject icon;
	public UIEventListener button;

	private ExpModel model;
	private SpriteBlink blinker;

	#region INIT
	private void Start()
	{
		Global.CallAfterInit(Init);
	}

	private void Init()
	{
		model = Global.instance.expModel;

		model.OnChangeLevel += UpdateView;
		model.OnChangeExp += UpdateView;
		model.OnNotifyLevelUpChanged += StartBlinking;
		button.onClick += ShowExpDescription;

		UpdateView();
		if (model.IsNeedToNotifyNewLevel)
		{
			StartBlinking(true);
		}
	}

	private void OnDestroy()
	{
		if (model != null)
		{
			model.OnChangeLevel -= UpdateView;
			model.OnChangeExp -= UpdateView;
			model.OnNotifyLevelUpChanged -= StartBlinking;
		}
		if (button != null)
		{
			button.onClick -= ShowExpDescription;
		}
	}

	#endregion

	#region VIEW

	private void UpdateView()
	{
		levelLabel.text = model.Level.ToString();
		expBar.sliderValue = model.LevelProgress;
	}

	private void ShowExpDescription(GameObject go)
	{
		if (model.IsNeedToNotifyNewLevel)
		{
			model.NotifyNewLevel();
		}
		else
		{
			PopupScreenFactory.ShowLevelInfo(model.Level.val, model.Exp.val, model.ExpToLevelUp.val, model.LevelProgress);
		}
	}

	/// <summary>
	/// The blinker is added at most once and removed only if present, so repeated calls with the
	/// same flag neither stack components nor destroy twice.
	/// </summary>
	private void StartBlinking(bool isOn)
	{
		if(isOn == true && blinker == null)
		{
			blinker = icon.AddComponent<SpriteBlink>();
			return;
		}
		if(isOn == false && blinker != null)
		{
			Destroy(blinker);
			blinker = null;
		}
	}

	#endregion


	
}
