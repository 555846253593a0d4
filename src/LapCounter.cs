/*
 * Shows the player's lap as "current / total" during the race. When the race controller raises
 * OnLastLap, it uses iTween to pop a last-lap label in over 0.2 seconds and shrinks it away three
 * seconds later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class LapCounter : MonoBehaviour 
{
	public Text lapCounter;
	public Text lastLapLabel;
	public RaceController raceController;
	private string shownLapText;
	private Vector3 lastLapLabelScale;
	
	void Awake()
	{
		raceController.OnLastLap  += ShowLastLapLabel;
		lastLapLabel.enabled = false;
	}

	void OnDestroy()
	{
		if(raceController != null)
		{
			raceController.OnLastLap  -= ShowLastLapLabel;
		}
	}

	void Update()
	{
		if (raceController.IsInRace)
		{
			// PlayerLap counts finished laps from zero, so one is added and the result is capped.
			// With 3 total laps and 3 finished, min(4, 3) shows "3 / 3".
			int playerLap = Mathf.Min(raceController.PlayerLap + 1, raceController.TotalLaps);
			string t = playerLap + " / " + raceController.TotalLaps;
			if (t != shownLapText)
			{
				lapCounter.text = t;
				shownLapText = t;
			}
		}
	}

	private void ShowLastLapLabel()
	{
		lastLapLabelScale = lastLapLabel.transform.localScale;
		iTween.ValueTo(gameObject, GetLastLapLabelAnimParams(true));
		Invoke("HideLastLapLabel", 3f);
	}

	private void HideLastLapLabel()
	{
		iTween.ValueTo(gameObject, GetLastLapLabelAnimParams(false));
	}

	private void SetLastLapScale(float val)
	{
		lastLapLabel.transform.localScale = lastLapLabelScale * val;
		// The label is disabled at scale 0 so the shrunk label is not drawn.
		lastLapLabel.enabled = val > float.Epsilon;
	}

	private Hashtable GetLastLapLabelAnimParams(bool isOn)
	{
		return new Hashtable
		{
			{"time", 0.2f},
			{"from", isOn ? 0f : 1f},
			{"to", isOn ? 1f : 0f},
			{"onupdate", "SetLastLapScale"}
		};
	}
}
