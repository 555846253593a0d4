/*
 * Adds a list label to the OK/Cancel popup. SetListText writes the text as given, with no
 * localization lookup.
 */
using UnityEngine;

public class OkCancelPopupListWindow : OkCancelPopupWindow
{
	public UILabel listTextLabel;

	public void SetListText(string info)
	{
		listTextLabel.text = info;
	}
}
