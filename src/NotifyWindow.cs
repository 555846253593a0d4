/*
 * Slides a notification panel in from its starting x position, holds it for a timed interval, then
 * slides it back and reports completion. Notify sets the texts, works out how far to slide from
 * the label width and the optional button, and enables the component. Update, which runs only
 * while the component is enabled, eases x toward targetPosX, counts shown time once the panel has
 * arrived and calls HideWindow when the time is up. HideWindow retargets to defaultPosX, and when
 * the panel is back Update disables itself and invokes OnNotifyComplete. Start must run first,
 * because it captures trans and defaultPosX.
 */
using System;
using UnityEngine;

/// <summary>
/// Notify window with button and close button.
/// </summary>
public class NotifyWindow : MonoBehaviour
{
	public UILabel		header;
	public UILabel		info;
	public GameObject	button;
	public Action		OnButtonClicked;
	public Action		OnNotifyComplete;

	public float		offset				= 20f;
	public float		minimalOffset		= 343f;
	public float		showSpeed			= 5f;
	public float		defaultShowTime		= 5f;

	/// <summary>
	/// Resting x captured in Start; the panel returns here when hidden.
	/// </summary>
	float				defaultPosX;
	float				targetPosX;
	Transform			trans;
	bool				isShown;
	float				timeShown;
	float				showTime;

	void Start()
	{
		trans = transform;
		defaultPosX = trans.localPosition.x;
		// The enabled flag doubles as the busy state read by IsCanNotify and Notify, so it stays
		// off until a notification starts.
		enabled = false;
		
		GetComponent<UIEventListener>().onClick += OnWindowClick;
		UIEventListener.Get(button).onClick += OnButtonClick;
	}

	void Update()
	{
		// Lerp only approaches its target, so arrival is judged within 0.1 units.
		if(Mathf.Abs(targetPosX - trans.localPosition.x) < 0.1f)
		{
			if(isShown)
			{
				// A negative timeToShow passed to Notify leaves showTime below zero, so the window
				// stays until it is clicked.
				if(showTime > 0)
				{
					timeShown += Time.deltaTime;
					if(timeShown >= showTime)
					{
						HideWindow();
					}
				}
			}
			else
			{
				// Checked only after hiding; reaching defaultPosX ends the notification.
				if(Mathf.Abs(defaultPosX - trans.localPosition.x) < 0.1f)
				{
					enabled = false;
					button.SetActive(false);
					ActionsUtil.TryCall(OnNotifyComplete);
					return;
				}
			}
		}

		// Each frame moves a fraction of the remaining distance; at 60 fps with showSpeed 5 that
		// is about 8% per frame.
		float posX = Mathf.Lerp(trans.localPosition.x, targetPosX, Time.deltaTime * showSpeed);
		base.transform.localPosition = new Vector3(posX, base.transform.localPosition.y, base.transform.localPosition.z);
	}

	public bool			IsCanNotify()
	{
		return !enabled;
	}

	public void			Notify(string headerText, string infoText, float timeToShow, Action onBtnClicked)
	{
		if(enabled)
		{
			RacingLog.LogError("Notify window already active");
			return;
		}

		header.text = UIHelper.GetLocal(headerText);
		info.text = UIHelper.GetLocal(infoText);

		// Width of the info label in parent units; empty text gives 0, which is then raised to
		// minimalOffset.
		float textOffset = info.text.Length == 0 ? 0 : info.relativeSize.x * info.transform.localScale.x;
		textOffset = Mathf.Max(textOffset, minimalOffset);

		// 0 selects defaultShowTime.
		showTime = timeToShow == 0 ? defaultShowTime : timeToShow;
		button.SetActive(onBtnClicked != null);
		if(onBtnClicked != null)
		{
			OnButtonClicked += onBtnClicked;
			// The button sits 30 units past the text, and the slide grows by 80 to reveal it.
			// Example: a 200-wide label is raised to 343, the button goes to 373, textOffset
			// becomes 423, and the target is defaultPosX - 443 with offset 20.
			button.transform.localPosition = new Vector3(textOffset + 30, 0, 0);
			textOffset += 80;
		}

		targetPosX = defaultPosX - textOffset - this.offset;
		isShown = true;
		enabled = true;
	}
		
	public void			HideWindow()
	{
		// The guard keeps repeated clicks from resetting a window that is already sliding out.
		if(isShown)
		{
			targetPosX = defaultPosX;
			timeShown = 0;
			showTime = 0;
			isShown = false;
		}
	}

	void				OnWindowClick(GameObject go)
	{
		HideWindow();
	}

	/// <summary>
	/// Runs the button callback before starting the slide out.
	/// </summary>
	void				OnButtonClick(GameObject go)
	{
		ActionsUtil.TryCall(OnButtonClicked);
		HideWindow();
	}
}
