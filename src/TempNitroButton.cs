/*
 * Shows the nitro button from the start-light phase until the race completes, and forwards presses
 * to the CarNitro given through SetTarget.
 */
using UnityEngine;
using UnityEngine.UI;

public class TempNitroButton : MonoBehaviour {
	public Button nitroButton;
	private CarNitro nitro;

	private void Awake() {
		Main.instance.raceController.OnStartLightBegin += Show;
		Main.instance.raceController.OnRaceComplete += Hide;
		nitroButton.onClick.AddListener(OnPressButton);
		Hide();
	}

	/// <summary>
	/// The null checks let teardown proceed when Main, its race controller or the button is already
	/// gone.
	/// </summary>
	private void OnDestroy() {
		if (nitroButton != null) {
			nitroButton.onClick.RemoveAllListeners();
		}

		if (Main.instance != null && Main.instance.raceController != null) {
			Main.instance.raceController.OnStartLightBegin -= Show;
			Main.instance.raceController.OnRaceComplete -= Hide;
		}
	}

	private void Show() {
		nitroButton.gameObject.SetActive(true);
	}

	private void Hide() {
		nitroButton.gameObject.SetActive(false);
	}

	public void SetTarget(CarNitro nitro) {
		this.nitro = nitro;
	}

	private void OnPressButton() {
		nitro.TryToBoost();
	}
}
