/*
 * Shows a hidden model with smoke and fading sound for the length of one animation clip, then
 * hides it again. OnAnimBegin reveals the renderers, starts the smoke and fades the sound in.
 * Enabling the component lets Update count elapsed time up to the clip length, when OnAnimEnd
 * hides the model, stops the effects and disables itself.
 */
using System.Collections;

using UnityEngine;

using C = Coherent.Supremacy.Client;
using SS = Coherent.Supremacy.Server;

public class Biplan : MonoBehaviour
{
	public ParticleSystem[] smoke;
	public Animation anim;
	public AudioSource sound;
	
	private float animPlayingTime;
	private float animClipLength;
	private MeshRenderer[] visibleObjects;
	
	void Start()
	{
		// Update stays off until OnAnimBegin, so no time accumulates while the model is hidden.
		enabled = false;
		visibleObjects = GetComponentsInChildren<MeshRenderer>();
		Hide();
	}
	
	void OnAnimBegin(string animName)
	{
		Show();
		animClipLength = anim.GetClip(animName).length;
		for(int i = 0; i < smoke.Length; i++)
		{
			smoke[i].Play();
		}
		sound.volume = 0.0f;
		Hashtable hash = new Hashtable ();
		hash.Add("looptype", iTween.LoopType.none);
		hash.Add("time", 0.25f);
		hash.Add("from", 0.0f);
		hash.Add("to", 1.0f);
		// iTween calls ChangeVolume by name on each step with the interpolated value, fading from
		// 0 to 1 over 0.25 s.
		hash.Add("onupdate", "ChangeVolume");
		sound.Play();
		enabled = true;
		iTween.ValueTo(gameObject, hash);
	}
	
	void OnAnimEnd()
	{
		Hide();
		for(int i = 0; i < smoke.Length; i++)
		{
			smoke[i].Stop();
		}
		sound.Stop();
		Hashtable hash = new Hashtable ();
		hash.Add("looptype", iTween.LoopType.none);
		hash.Add("time", 0.25f);
		hash.Add("from", 1.0f);
		hash.Add("to", 0.0f);
		hash.Add("onupdate", "ChangeVolume");
		hash.Add("oncomplete", "StopVolume");
		iTween.ValueTo(gameObject, hash);
		enabled = false;
	}
	
	void Update()
	{
		animPlayingTime += Time.deltaTime;
		if(animPlayingTime >= animClipLength)
		{
			animPlayingTime = 0.0f;
			OnAnimEnd();
		}
	}
	
	private void Hide()
	{
		for(int i = 0; i < visibleObjects.Length; i++)
		{
			visibleObjects[i].enabled = false;
		}
	}
	
	private void Show()
	{
		for(int i = 0; i < visibleObjects.Length; i++)
		{
			visibleObjects[i].enabled = true;
		}
	}
	
	private void ChangeVolume(float level)
	{
		sound.volume = level;
	}
	
	private void StopVolume()
	{
		sound.Stop();
	}
}
