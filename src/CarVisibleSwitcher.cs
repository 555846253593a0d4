/*
 * Caches visibility, which starts as true, so GameObjectUtils.SetVisible runs only when the value
 * actually changes.
 */
using UnityEngine;

public class CarVisibleSwitcher : MonoBehaviour
{
	bool isVisible = true;

	public bool Visible
	{
		get {
			return isVisible;
		}

		set {
			if (isVisible != value) {
				GameObjectUtils.SetVisible (gameObject, value);
				isVisible = value;
			}
		}
	}
}
