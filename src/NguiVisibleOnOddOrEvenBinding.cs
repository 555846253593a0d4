/*
 * Shows or hides the object according to whether the bound number is even or odd, handing the
 * change and all visibility queries to an NguiVisibilityControl set up in Awake.
 */
using System;
using EZData;
using UnityEngine;

[Serializable]
[AddComponentMenu("NGUI/NData/Advanced/Ngui Visible On Odd Or Even Binding")]
public class NguiVisibleOnOddOrEvenBinding : NguiNumericBinding, IVisibilityBinding
{
	public enum Operation
	{
		Even,
		Odd
	}
	
	public Operation 			operation;
	
	private NguiVisibilityControl _nvc = new NguiVisibilityControl();

	#region IVisibilityBinding

	public bool Visible { get { return _nvc.Visible; } }

    public bool ObjectVisible { get { return _nvc.ObjectVisible; } }

    public bool ComponentVisible { get { return _nvc.ComponentVisible; } }

    public void InvalidateParent()
	{
		_nvc.InvalidateParent();
	}
	#endregion
	
	public override void Awake()
	{
		base.Awake();
		_nvc.Awake(this.gameObject);
	}

	protected override void ApplyNewValue(double value)
    {
		bool visible = false;
		switch (operation)
		{
			case Operation.Even:
				visible = value % 2 == 0;
				break;
			case Operation.Odd:
				// Uses the remainder of a double: 3 gives 1 and shows, while 2.5 gives 0.5 and -3
				// gives -1, so both hide.
				visible = value % 2 == 1;
				break;

			default:
				break;
		}
		
		_nvc.ApplyNewValue(visible);
	}
}
