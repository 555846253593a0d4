using UnityEngine;

[ExecuteInEditMode]
public class AspectRatioTweaker : MonoBehaviour {

    /// <summary>
    /// The value depends on orientation, landscape or portrait.
    /// </summary>
    public		float	aspectRatio = 1.5f; // Orientation dependant: Landscape or Portrait
}
