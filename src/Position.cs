/*
 * Refreshes the player's place, ordinal suffix and car count every half second, rewriting text
 * only when a value changes.
 */
using UnityEngine;
using UnityEngine.UI;
public class Position : MonoBehaviour 
{
	public RaceController controller;
	public Text position;
	public Text positionLetters;
	public Text totalCars;
	private float timer;
	private int lastPosition = -1;
	private int lastTotalCars = -1;

	private readonly string[] letters = new string[]
	{"st", "nd", "rd", "th"};
	
	void Update () 
	{
		timer += Time.deltaTime;
		if(timer < .5f)
			return;
		timer = 0;

		if (controller.IsInRace && controller.PlayerPos != -1)
		{
			int pos = controller.PlayerPos + 1;
			int cars = controller.TotalCars;
			if (pos != lastPosition || cars != lastTotalCars)
			{
				position.text = pos.ToString();
				// The zero-based index picks the suffix, capped at "th": index 0 shows "1" "st",
				// and index 4 shows "5" "th".
				positionLetters.text = letters[Mathf.Min(controller.PlayerPos, letters.Length - 1)];
				totalCars.text = "/" + cars;
				lastPosition = pos;
				lastTotalCars = cars;
			}
		}
	}

}
