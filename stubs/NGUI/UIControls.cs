// Stand-in for NGUI: the controls (UIButtonColor, UIButton, UICheckbox, UISlider, UIInput), which keep their values
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color hover = Color.white;
	public Color defaultColor = Color.white;
	protected bool mStarted;

	protected void Init()
	{
		if (this.tweenTarget == null)
		{
			this.tweenTarget = base.gameObject;
		}
		UIWidget widget = this.tweenTarget.GetComponent<UIWidget>();
		if (widget != null)
		{
			this.defaultColor = widget.color;
		}
	}

	protected void Start()
	{
		if (!this.mStarted)
		{
			this.mStarted = true;
			this.Init();
		}
	}

	/// <summary>
	/// Nothing reacts to hover or press here, unlike NGUI, which tweens to the hover and pressed
	/// colours.
	/// </summary>
	protected virtual void OnEnable()
	{
		if (this.mStarted && this.tweenTarget != null)
		{
			TweenColor.Begin(this.tweenTarget, 0.15f, this.defaultColor);
		}
	}
}

public class UIButton : UIButtonColor
{
	public bool isEnabled = true;
}

public class UICheckbox : MonoBehaviour
{
	public bool startsChecked = true;
	public bool isChecked = true;

	private void Start()
	{
		this.isChecked = this.startsChecked;
	}

	private void OnClick()
	{
		this.isChecked = !this.isChecked;
	}
}

public class UISlider : MonoBehaviour
{
	public Transform foreground;
	public GameObject eventReceiver;
	public string functionName;
	public int numberOfSteps;
	private float mValue = 1f;

	public float sliderValue
	{
		get
		{
			return this.mValue;
		}
		set
		{
			float v = Mathf.Clamp01(value);
			if (this.numberOfSteps > 1)
			{
				v = Mathf.Round(v * (this.numberOfSteps - 1)) / (this.numberOfSteps - 1);
			}
			if (v == this.mValue)
			{
				return;
			}
			// The foreground stays unscaled here, while NGUI's UISlider resizes it to the value.
			this.mValue = v;
			if (this.eventReceiver != null && !string.IsNullOrEmpty(this.functionName))
			{
				this.eventReceiver.SendMessage(this.functionName, v, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public string defaultText = string.Empty;
}
