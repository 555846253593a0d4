using UnityEngine;

/// <summary>
/// Measures frames per second over half-second intervals.
/// </summary>
public class FPSCounter : MonoBehaviour
{
	private const float INTERVAL = 0.5f;

	private float fps;

	private int frames;

	private float timePassed;

	private void Update()
	{
		this.frames++;
		this.timePassed += Time.deltaTime;
		if (this.timePassed >= INTERVAL)
		{
			this.fps = this.frames / this.timePassed;
			this.frames = 0;
			this.timePassed = 0f;
		}
	}

	/// <summary>
	/// The rate of the last full interval; 0 until the first interval ends.
	/// </summary>
	public float GetFPS()
	{
		return this.fps;
	}
}
