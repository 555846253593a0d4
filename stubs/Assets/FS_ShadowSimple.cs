// Stand-in for the Fast Shadows asset: a simple blob shadow that keeps its settings and draws nothing
using UnityEngine;

public class FS_ShadowSimple : MonoBehaviour
{
	public LayerMask layerMask;
	public float shadowHoverHeight;
	public Material shadowMaterial;

	// Sent by name when the shadow is set up.
	private void CalculateShadowGeometry()
	{
	}
}
