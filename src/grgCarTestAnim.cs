/*
 * Plays the child Animation's "ready" clip unless it is already playing, and plays "go" after
 * stopping all other clips.
 */
using UnityEngine;

public class grgCarTestAnim : MonoBehaviour
{
	private void Start()
	{
		this.carAnim = base.GetComponentInChildren<Animation>();
	}

	private void Update()
	{
	}

	public void GetReady()
	{
		if (!this.carAnim.IsPlaying("ready"))
		{
			this.carAnim.Play("ready");
		}
	}

	public void Go()
	{
		this.carAnim.Play("go", PlayMode.StopAll);
	}

	private Animation carAnim;
}
