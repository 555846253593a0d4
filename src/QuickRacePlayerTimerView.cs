using UnityEngine;

/// <summary>
/// Empty placeholder component; it has no behaviour.
/// </summary>
public class QuickRacePlayerTimerView : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
