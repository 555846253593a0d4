using UnityEngine;

/// <summary>
/// Tells whether the car body is drawn, from the renderers of its combined body parts.
/// </summary>
public class CarVisibleHelper : MonoBehaviour
{
	public MeshRenderer[] carBodyParts;

	/// <summary>
	/// True while any body part renderer is on; false before carBodyParts is set.
	/// </summary>
	public bool IsCarVisible
	{
		get
		{
			if (this.carBodyParts == null)
			{
				return false;
			}
			foreach (MeshRenderer part in this.carBodyParts)
			{
				if (part != null && part.enabled)
				{
					return true;
				}
			}
			return false;
		}
	}
}
