/*
 * Instantiates the sound effect prototype as a child of this object at its local origin and
 * returns it so callers can look up its variables.
 */
using UnityEngine;

public class SoundEffectSpawner : MonoBehaviour 
{
	public SoundEffect soundEffectPrototype;
	[HideInInspector]
	public SoundEffectVariable param;

	public SoundEffect Spawn()
	{
		var effect = Instantiate(soundEffectPrototype) as SoundEffect;

		effect.transform.parent = transform;
		effect.transform.localPosition = Vector3.zero;
		effect.transform.localRotation = Quaternion.identity;

		return effect;
	}
}
