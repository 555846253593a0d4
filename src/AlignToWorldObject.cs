using UnityEngine;

/// <summary>
/// Keeps a screen-space widget over a world object: each frame the widget moves to the point where
/// the main camera sees Target.
/// </summary>
public class AlignToWorldObject : MonoBehaviour
{
	public Transform Target;

	private void LateUpdate()
	{
		// Without a target or a main camera there is nothing to follow.
		if (this.Target == null || Camera.main == null)
		{
			return;
		}
		base.transform.position = Camera.main.WorldToScreenPoint(this.Target.position);
	}
}
