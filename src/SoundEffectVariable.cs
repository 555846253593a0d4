/*
 * Holds the float value that sound effect curves read each frame.
 */
using UnityEngine;

public class SoundEffectVariable : MonoBehaviour 
{
	public float min;
	public float max;
	[HideInInspector]
	public float val;	
}
