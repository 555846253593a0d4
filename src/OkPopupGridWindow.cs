/*
 * OK popup that exposes a UIGrid for callers to fill. It adds no behavior of its own.
 */
using UnityEngine;

public class OkPopupGridWindow : OkPopupWindow
{
	public UIGrid grid;
}
