// Stand-in for the Unity engine: audio (sources keep their settings and play state; no sound is made)
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public bool isReadyToPlay => true;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, playOnAwake = true;
		public float volume = 1f, pitch = 1f, spread, minDistance = 1f, maxDistance = 500f;
		public AudioRolloffMode rolloffMode;

		public bool isPlaying { get; private set; }

		public void Play(ulong delay = 0) => isPlaying = true;
		public void Pause() => isPlaying = false;
		public void Stop() => isPlaying = false;

		// Silence: no samples are mixed.
		public void GetOutputData(float[] samples, int channel) => Array.Clear(samples, 0, samples.Length);
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}
}
