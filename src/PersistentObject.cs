using UnityEngine;

/// <summary>
/// Keeps its GameObject alive across level loads.
/// </summary>
public class PersistentObject : MonoBehaviour
{
	private void Awake()
	{
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
	}
}
