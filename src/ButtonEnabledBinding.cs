/*
 * Copies a bound boolean onto the sibling UIButton's isEnabled flag and onto the object's
 * collider.
 */
using UnityEngine;
using EZData;

public class ButtonEnabledBinding : NguiBooleanBinding 
{
	private UIButton btn;

	public override void Awake()
	{
		base.Awake();
		
		btn = this.GetComponent<UIButton>();
	}

	protected override void ApplyNewValue(bool newValue)
	{
		btn.isEnabled = newValue;
		this.collider.enabled = newValue;
	}
}
