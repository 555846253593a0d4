using UnityEngine;

/// <summary>
/// One nitro fire effect; Enable shows or hides its renderers.
/// </summary>
public class NitroEffect : MonoBehaviour
{
	public void Enable(bool isOn)
	{
		GameObjectUtils.SetVisible(base.gameObject, isOn);
	}
}
