/*
 * Every frame, feeds the car's skid intensity into the spawned skid sound's variable, scaled by a
 * coefficient and clamped to 0–1; intensity 3 at 0.5 gives 1.5, clamped to 1.
 */
using UnityEngine;

public class CarSkidSound : MonoBehaviour 
{
	public SoundEffectSpawner soundEffect;
	public CarSkidmarks car;
	SoundEffectVariable skidSound;
	public float skidIntencityCoeff = 0.5f;

	// Use this for initialization
	void Start () 
	{
		var sound = soundEffect.Spawn();
		skidSound = sound.GetVariableByName("param");
	}
	
	// Update is called once per frame
	void Update () 
	{
		skidSound.val = Mathf.Clamp01(car.skidIntencity * skidIntencityCoeff);
	}
}
