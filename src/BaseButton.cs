/*
 * Registers this button's game object with ScreensManager as a show, tuning or car-change button,
 * as btnType selects.
 */
using UnityEngine;

public class BaseButton : MonoBehaviour
{
	public ScreensManager.SCREEN invokeScreenID;
	
	public enum BUTTON_TYPE
	{
		SHOW = 0,
		TUNING = 1,
		CAR = 2
	}
	public BUTTON_TYPE btnType = BUTTON_TYPE.TUNING;

	protected virtual void Start()
	{
		// Init goes through Global.CallAfterInit instead of being called here, and Init reaches
		// ScreensManager.instance.
		Global.CallAfterInit(Init);
	}

	protected virtual void Init()
	{

		switch (btnType)
		{
		case BUTTON_TYPE.SHOW: ScreensManager.instance.AddShowButtonListener(gameObject); break;
		case BUTTON_TYPE.TUNING: ScreensManager.instance.AddTuningButtonListener(gameObject); break;
		case BUTTON_TYPE.CAR: ScreensManager.instance.AddCarChangeButtonListener(gameObject); break;
		}
	}
}
