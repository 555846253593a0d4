/*
 * Clicking takes a shot through the assigned GaragePhoto model.
 */
using UnityEngine;

public class PhotoMakeButton : MonoBehaviour
{
    public GaragePhoto model;

	void OnClick()
	{
		model.Shot();
	}
}
