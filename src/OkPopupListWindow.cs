/*
 * OK popup with a scrollable list label. SetListText replaces the text and asks the draggable
 * panel to reposition its clipping for the new content.
 */
using UnityEngine;

public class OkPopupListWindow : OkPopupWindow
{
	public UILabel listTextLabel;

	public UIDraggablePanel panel;

	public void SetListText(string info)
	{
		listTextLabel.text = info;
		panel.repositionClipping = true;
	}
}
