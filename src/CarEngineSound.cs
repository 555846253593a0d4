/*
 * Drives a spawned engine sound's rpm and nitro variables each frame; the owning client derives
 * rpm from car speed and streams it over Photon, while other clients replay the last value they
 * received.
 */
using UnityEngine;

public class CarEngineSound : Photon.MonoBehaviour 
{
	public SoundEffectSpawner effect;
	public PlayerCar2 car;
	public AnimationCurve speedToRpm;

	SoundEffectVariable rpm;
	SoundEffectVariable nitro;

	[HideInInspector]
	public bool isNitroOn;

	float speedToRpmValue;
	float nitroValue;

	void Start ()
	{
		var sound = effect.Spawn();

		rpm = sound.GetVariableByName("rpm");		
		nitro = sound.GetVariableByName("nitro");
	}

	void Update ()
	{
		if (photonView.isMine) {
			// Speed is divided by 42 before the curve lookup, so a forward speed of 21 in either
			// direction samples the curve at 0.5.
			speedToRpmValue = speedToRpm.Evaluate(Mathf.Abs(car.localVelocity.z) / 42);
			rpm.val = speedToRpmValue;
			float targetNitroVal = isNitroOn ? 1.0f : 0.0f;
			nitroValue = Mathf.Lerp(nitroValue, targetNitroVal, Time.deltaTime * 2);
			nitro.val = nitroValue;
		} else {
			rpm.val = speedToRpmValue;
		}
	}

	public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isReading)	
		{
			speedToRpmValue = (float)stream.ReceiveNext();
		} else {
			stream.SendNext (speedToRpmValue);
		}
	}
}
