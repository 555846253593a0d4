/*
 * Drives the object's collider enabled flag from a bound boolean and reports that flag as its
 * visibility, while ObjectVisible reports whether the GameObject itself is active.
 */
using System;
using UnityEngine;

[Serializable]
public class ColliderEnabledBinding : NguiBooleanBinding, IVisibilityBinding
{
	#region IVisibilityBinding

	public bool Visible { get { return collider.enabled; } }

    public bool ObjectVisible { get { return gameObject.activeSelf; } }

    public bool ComponentVisible { get { return collider.enabled; } }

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
		collider.enabled = newValue;
	}
}
