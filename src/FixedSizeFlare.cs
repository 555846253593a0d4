using UnityEngine;

/// <summary>
/// A flare whose size is set once from its locator's scale.
/// </summary>
public class FixedSizeFlare : MonoBehaviour
{
	public float Size = 1f;
}
