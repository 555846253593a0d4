using UnityEngine;

/// <summary>
/// Holds the reflection cubemap that paint materials use.
/// </summary>
public class JpegCubemapLoader : MonoBehaviour
{
	public Cubemap CubeMap;
}
