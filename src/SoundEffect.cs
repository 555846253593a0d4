/*
 * Each frame, resets a per-AudioSource state to 1 and multiplies in every element's curve output
 * for its controlling variable. It then writes changed values to the sources, stops sources that
 * fall below the minimum volume and restarts those above it. Several elements may target one
 * source, and their factors combine by multiplication.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundEffect : MonoBehaviour 
{
	public float minimumVolume = 0.1f;
	public List<SoundEffectElement> elements = new List<SoundEffectElement>();

	Dictionary<AudioSource, SoundEffectElementState> audioSourceStates = new Dictionary<AudioSource, SoundEffectElementState>();

	// Use this for initialization
	void Start () 
	{
		foreach(var element in elements)
		{
			// Sources are registered only here, so every element must have its source assigned
			// before Start, or later dictionary lookups throw.
			if (element.controlledSource != null && !audioSourceStates.ContainsKey(element.controlledSource))
				audioSourceStates.Add(element.controlledSource, new SoundEffectElementState());
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		SetDefaultValues();
		UpdateElementStates();
		ApplyElementStatesToSounds();		
		OptimizeSilentSounds();
	}

	public SoundEffectVariable GetVariableByName(string name)
	{
		// Looks up a direct child by name; a missing child makes transform.Find return null, so
		// this line throws.
		return transform.Find(name).gameObject.GetComponent<SoundEffectVariable>();
	}

	void SetDefaultValues()
	{
		foreach(var state in audioSourceStates.Values)
		{
			state.volume = 1;
			state.spread = 1;
			state.pitch = 1;
		}
	}

	void UpdateElementStates()
	{for (int i = 0; i < elements.Count; ++i)
		{
			var el = elements[i];
			if (el.controlledSource == null)
				continue;
			var state = audioSourceStates[el.controlledSource];

			// Two elements on one source with volume curves of 0.5 and 0.8 and a coefficient of 1
			// yield 0.4; the coefficient applies after clamping, so it can push volume past 1.
			state.volume *= Mathf.Clamp01(el.volume.Evaluate(el.controller.val)) * el.volumeCoefficient;
			state.pitch *= Mathf.Clamp(el.pitch.Evaluate(el.controller.val), 0f, 10f);
			state.spread *= Mathf.Clamp(el.spread.Evaluate(el.controller.val), 0f, 360f);

		}
	}

	void ApplyElementStatesToSounds()
	{
		foreach (var element in elements)
		{
			if (element.controlledSource == null)
				continue;
			SoundEffectElementState state = audioSourceStates[element.controlledSource];
			AudioSource source = element.controlledSource;

			// A value is written only when it differs, so sources are left untouched when nothing
			// changed.
			if (!Mathf.Approximately(source.volume, state.volume))
				source.volume = state.volume;

			if (!Mathf.Approximately(source.pitch, state.pitch))
				source.pitch = state.pitch;

			if (!Mathf.Approximately(source.spread, state.spread))
				source.spread = state.spread;
		}

	}

	void OptimizeSilentSounds()
	{
		foreach (AudioSource source in audioSourceStates.Keys) {
			// A volume exactly equal to the minimum matches neither branch, so the source keeps
			// its current play state.
			if(source.isPlaying && source.volume < minimumVolume)
				source.Stop();
			else if(!source.isPlaying && source.volume > minimumVolume)
				source.Play();
		}
	}
}

[System.Serializable]
public class SoundEffectElement
{
	public SoundEffectVariable controller;
	public AudioSource controlledSource;
	public AnimationCurve spread;	
	public AnimationCurve pitch;			
	public AnimationCurve volume;	
	public float volumeCoefficient = 1;

	public void Apply()
	{
		controlledSource.spread *= spread.Evaluate(controller.val);
		controlledSource.pitch *= pitch.Evaluate(controller.val);
		controlledSource.volume *= volume.Evaluate(controller.val);
	}
}

public class SoundEffectElementState
{
	public float volume = 1;
	public float pitch = 1;
	public float spread = 1;
}
