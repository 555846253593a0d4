/*
 * Turns the object's renderer on or off from a bound boolean and reports that flag as its
 * visibility, while ObjectVisible reports whether the GameObject is active.
 */
using System;
using UnityEngine;

[Serializable]
public class RendererBinding : NguiBooleanBinding, IVisibilityBinding
{
	#region IVisibilityBinding

	public bool Visible { get { return renderer.enabled; } }

    public bool ObjectVisible { get { return gameObject.activeSelf; } }

    public bool ComponentVisible { get { return renderer.enabled; } }

	public void InvalidateParent()
	{
	}
	#endregion
	
	public override void Awake()
	{
		base.Awake();
	}
	
	protected override void ApplyNewValue(bool newValue)
	{
		renderer.enabled = newValue;
	}
}
