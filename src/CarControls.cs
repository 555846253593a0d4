/*
 * Turns four on-screen buttons into held-state flags for steering, throttle and brake. Start
 * deactivates the buttons on platforms other than Android, iPhone and the Windows editor, then
 * hooks an NGUI press handler onto each one. Each handler copies the pressed flag into its public
 * bool, so other code can poll the flags every frame. OnDestroy unhooks the same handlers.
 */
using UnityEngine;

public class CarControls : MonoBehaviour
{
	public GameObject LeftButton;
	public GameObject RightButton;
	public GameObject AccButton;
	public GameObject BrakeButton;

	public bool LeftState;
	public bool RightState;
	public bool AccState;
	public bool BrakeState;

	UIEventListener leftButtonEvents;
	UIEventListener rightButtonEvents;
	UIEventListener accButtonEvents;
	UIEventListener brakeButtonEvents;

	void Start()
	{
        // The buttons are deactivated here but not skipped, so the press listeners below are
        // attached on every platform.
        if (Application.platform != RuntimePlatform.Android &&
            Application.platform != RuntimePlatform.IPhonePlayer &&
            Application.platform != RuntimePlatform.WindowsEditor)
        {
             NGUITools.SetActive(LeftButton,false);
			 NGUITools.SetActive(RightButton,false);
			 NGUITools.SetActive(AccButton,false);
			 NGUITools.SetActive(BrakeButton,false);
        }	

		leftButtonEvents = UIEventListener.Get(LeftButton);
		rightButtonEvents = UIEventListener.Get(RightButton);
		accButtonEvents = UIEventListener.Get(AccButton);
		brakeButtonEvents = UIEventListener.Get(BrakeButton);

		leftButtonEvents.onPress += onPressLeft;
		rightButtonEvents.onPress += onPressRight;
		accButtonEvents.onPress += onPressAcc;
		brakeButtonEvents.onPress += onPressBrake;
	}

	void Update()
	{
		
	}

	// remove the listeners otherwise they exist even when this monobehaviour is destroyed, making a lot of garbage and we dont want that
	void OnDestroy() {
		// Each field is checked for null because the object can be destroyed before Start has
		// fetched the listeners.
		if (leftButtonEvents != null)
			leftButtonEvents.onPress -= onPressLeft;
		if (rightButtonEvents != null)
			rightButtonEvents.onPress -= onPressRight;
		if (accButtonEvents != null)
			accButtonEvents.onPress -= onPressAcc;
		if (brakeButtonEvents != null)
			brakeButtonEvents.onPress -= onPressBrake;
	}

	void onPressLeft( GameObject button ,bool press )
	{
		// NGUI passes true on touch down and false on release, so the flag tracks whether the
		// button is held.
		LeftState=press;
	}

	void onPressRight( GameObject button ,bool press )
	{
		RightState=press;
	}

	void onPressAcc( GameObject button ,bool press )
	{
		AccState=press;
	}

	void onPressBrake( GameObject button ,bool press )
	{
		BrakeState=press;
	}
}
