/*
 * Gives the car crash sounds. Start creates child audio sources through CreateAudioSource, and
 * OnCollisionEnter plays a random clip from the high- or low-speed crash lists at a volume derived
 * from impact speed and angle. A collision makes no sound when the first contact's own collider is
 * on the Wheel layer, and leaving a collision mutes the scrape source and stops it looping.
 */
using UnityEngine;
using System.Collections.Generic;

public class SimpleCarSounds : MonoBehaviour
{
  public AudioClip transmission;
  public float transmissionVolume = 0.5f;
  public float transmissionPitchFactor = 1.0f;
  private const float MS_TO_KMH = 3.6f;

  public List<AudioClip> crashHiSpeed = new List<AudioClip>();
  public float crashHighVolume = 0.75f;
  public List<AudioClip> crashLowSpeed;
  public float crashLowVolume = 0.7f;

  public AudioClip scrapeNoise;
  public float scrapeNoiseVolume = 1f;

  public AudioClip ABSTrigger;

  public AudioClip shiftTrigger;
  public float shiftTriggerVolume = 1f;

  public AudioClip wind;

  public AudioClip rollingNoiseGrass;
  public AudioClip rollingNoiseSand;
  public AudioClip rollingNoiseOffroad;

  public FakeCar car;	

  private AudioSource crashHiSpeedSource;
  private AudioSource crashLowSpeedSource;
  private AudioSource scrapeNoiseSource;
  private AudioSource ABSTriggerSource;
  private AudioSource shiftTriggerSource;
  private AudioSource[] rollingNoiseSource;

  private System.Random random = new System.Random();
  private float volumeFactor;
  public GameObject scrapePrototype;
  public float scrapeNoiseMaxAngle = 85.0f;
  public float crashStaticMaxAngle = 50.0f;

  /// <summary>
  /// Builds a 3D source with linear rolloff between 7 and 30 units. Looping sources start muted,
  /// and Play(44100) delays playback by 44100 samples, one second at 44.1 kHz.
  /// </summary>
  public static AudioSource CreateAudioSource(Transform parent, AudioClip clip, bool loop, bool playImmediately, Vector3 position)
  {
    GameObject source = new GameObject("AudioSource");
    source.transform.parent = parent;
    source.transform.localPosition = position;
    source.transform.localRotation = Quaternion.identity;
    source.AddComponent(typeof(AudioSource));
    source.audio.rolloffMode = AudioRolloffMode.Linear;
    source.audio.maxDistance = 30.0f;
    source.audio.minDistance = 7.0f;
    source.audio.clip = clip;
    source.audio.playOnAwake = false;
    if (loop)
    {
      source.audio.volume = 0;
      source.audio.loop = true;
    }
    else
    {
      source.audio.loop = false;
    }
    if (playImmediately)
    {
      source.audio.Play(44100);
    }
    return source.audio;
  }

  private void Start()
  {
    // Crash sources exist only for non-empty lists, which is why the collision handler null-checks
    // them; each hit replaces the clip.
    if (crashHiSpeed.Count > 0)
      crashHiSpeedSource = CreateAudioSource(transform, crashHiSpeed[0], false, false, Vector3.zero);
    
    if (crashLowSpeed.Count > 0)
      crashLowSpeedSource = CreateAudioSource(transform, crashLowSpeed[0], false, false, Vector3.zero);
    scrapeNoiseSource = CreateAudioSource(transform, scrapeNoise, false, false, Vector3.zero);
    ABSTriggerSource = CreateAudioSource(transform, ABSTrigger, false, false, Vector3.zero);
    shiftTriggerSource = CreateAudioSource(transform, shiftTrigger, false, false, Vector3.zero);
    shiftTriggerSource.volume = shiftTriggerVolume;
    ABSTriggerSource.volume = 0.5f;
  }

  private void OnCollisionEnter(Collision collInfo)
  {
    if (enabled && collInfo.contacts.Length > 0 && collInfo.contacts[0].thisCollider.gameObject.layer != LayerMask.NameToLayer("Wheel"))
    {
      // Relative speed 10 gives 0.8; a head-on contact keeps it and the remap gives 0.9, so the
      // result always lies between 0.5 and 1.
      volumeFactor = Mathf.Clamp01(collInfo.relativeVelocity.magnitude * 8.0e-2f);
      // A glancing contact, with a dot product near zero, scales the factor to 0.3.
      volumeFactor *= Mathf.Clamp01(0.3f + Mathf.Abs(Vector3.Dot(collInfo.relativeVelocity.normalized, collInfo.contacts[0].normal)));
      volumeFactor = volumeFactor * 0.5f + 0.5f;
      // A high-speed crash needs a factor above 0.9, which means a raw value above 0.8, and it
      // never interrupts a crash clip already playing.
      if (volumeFactor > 0.9f && crashHiSpeedSource != null && !crashHiSpeedSource.isPlaying)
      {
        crashHiSpeedSource.clip = crashHiSpeed[random.Next(0, crashHiSpeed.Count)];
        crashHiSpeedSource.volume = Mathf.Clamp01(volumeFactor * crashHighVolume);
        crashHiSpeedSource.Play();
      }
      // Side or underside hits, with the normal more than crashStaticMaxAngle from the car's up,
      // add the low crash independently, so both can play at once.
      if (Vector3.Angle(collInfo.contacts[0].normal, transform.up) > crashStaticMaxAngle && crashLowSpeedSource != null && !crashLowSpeedSource.isPlaying)
      {
        crashLowSpeedSource.clip = crashLowSpeed[random.Next(0, crashLowSpeed.Count)];
        crashLowSpeedSource.volume = Mathf.Clamp01(volumeFactor * crashLowVolume);
        crashLowSpeedSource.Play();
      }
    }
  }

  private void OnCollisionExit()
  {
    if (enabled)
    {
      scrapeNoiseSource.volume = 0;
      scrapeNoiseSource.loop = false;
    }
  }
}
