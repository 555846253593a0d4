using UnityEngine;

/// <summary>
/// Gathers the meshes under this object for drawing as one body. Meshes are not merged here: the
/// renderer is not rebuilt, so the child meshes stay as they are and are returned.
/// </summary>
public class CombineChildren : MonoBehaviour
{
	public MeshFilter[] Combine()
	{
		return base.GetComponentsInChildren<MeshFilter>();
	}
}
