/*
 * Runs the start-light countdown. BeginCount hides every light, divides delay evenly among them
 * and starts a coroutine that lights one per step. The sound plays from the second light on,
 * OnTimer is raised after the last light, and the visible flag clears after hideDelay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StartLight : MonoBehaviour {
    public List<GameObject> lights;
    public float delay = 7.0f;
    private float oneLightDelay;

	public delegate void voidDelegate();
	public event voidDelegate OnTimer;

    private int lastEnabledLightIndex = 0;

    private float hideDelay = 0.7f;

    public AudioSource audioSrc;
    public AudioClip lastLightSound;

    void Start()
    {
        ResetLight();
    }

    private void ResetLight()
    {
        lastEnabledLightIndex = 0;
        foreach (GameObject l in lights)
        {
            l.SetActive(false);
        }
    }

    public void BeginCount()
    {
		IngameContext.instance.StartLightVisible = true;
        ResetLight();
        // Stopping by name halts a countdown still running; this works because the coroutine is
        // also started by name.
        StopCoroutine("SwitchToNextLight");
        // E.g. delay 7 with five lights gives 1.4 s between lights.
        oneLightDelay = delay / lights.Count;
        StartCoroutine("SwitchToNextLight");
    }

    IEnumerator SwitchToNextLight()
    {
        while (lastEnabledLightIndex < lights.Count)
        {
            yield return new WaitForSeconds(oneLightDelay);
            lights[lastEnabledLightIndex].SetActive(true);
            lastEnabledLightIndex++;

            if (lastEnabledLightIndex == lights.Count)
            {
                // The last light swaps in its own clip before it is played.
                audioSrc.clip = lastLightSound;
            }
            
            if(lastEnabledLightIndex > 1){
                audioSrc.Play();
            }
        }

		if (OnTimer != null) {
			OnTimer.Invoke();
		}

        yield return new WaitForSeconds(hideDelay);
		HideStartLight();
    }
    
    private void HideStartLight() {
		IngameContext.instance.StartLightVisible = false;
	}

	public void RemoveStartLight() {
        Destroy(gameObject);
    }
}
