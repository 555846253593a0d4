/*
 * Activates or deactivates the whole GameObject from a bound boolean and answers all three
 * visibility queries with its activeSelf.
 */
using UnityEngine;

public class NguiActivateObjectBinding : NguiBooleanBinding, IVisibilityBinding
{
	#region IVisibilityBinding

	public bool Visible { get { return gameObject.activeSelf; } }

    public bool ObjectVisible { get { return gameObject.activeSelf; } }

    public bool ComponentVisible { get { return gameObject.activeSelf; } }

    public void InvalidateParent()
	{
	}
	#endregion
	
	protected override void ApplyNewValue(bool newValue)
	{
		gameObject.SetActive(newValue);
	}
}
