/*
 * Shows the running lap time on a label. Start subscribes to the race controller's begin, lap and
 * complete events, which OnDestroy removes, and then disables the component. Race begin starts a
 * coroutine that refreshes the text every 0.2 s while IsInRace holds. Each finished lap freezes
 * the label for two seconds with a colour change and a pulsing scale.
 */
using System;
using System.Collections;
using S;
using UnityEngine.UI;
using UnityEngine;

public class RaceTimer : MonoBehaviour {
    private Color totalTimeDefaultColor;
    private Vector3 totalTimeDefaultScale;

    public RaceController raceCtrl;
    public Text totalTimeLabel;
    public Color freezeColor;

    private void Start() {
        raceCtrl.OnRaceBegin += SetStartTime;
        raceCtrl.OnPlayerLapFinish += OnLapPassed;
        raceCtrl.OnRaceComplete += OnRaceFinished;

        totalTimeDefaultColor = totalTimeLabel.color;
        totalTimeDefaultScale = totalTimeLabel.transform.localScale;

        enabled = false;
    }

    private void OnDestroy() {
        raceCtrl.OnRaceBegin -= SetStartTime;
        raceCtrl.OnPlayerLapFinish -= OnLapPassed;
        raceCtrl.OnRaceComplete -= OnRaceFinished;
    }

    private void SetStartTime() {
        enabled = true;
        StartCoroutine(UpdateTimer());
    }

    private void OnLapPassed() {
        StartCoroutine(FreezeTimer());
    }

    private void OnRaceFinished() {

    }

    /// <summary>
    /// Disabling the component does not pause UpdateTimer, so the text keeps changing during the
    /// freeze; only colour and scale mark it.
    /// </summary>
    private IEnumerator FreezeTimer() {
        enabled = false;
        totalTimeLabel.color = freezeColor;

        var animParams = new Hashtable();
        animParams.Add("looptype", iTween.LoopType.pingPong);
        animParams.Add("time", 0.2f);
        animParams.Add("from", 1f);
        animParams.Add("to", 1.1f);
        // iTween calls SetTotalTimerScale by name with each value between 1 and 1.1.
        animParams.Add("onupdate", "SetTotalTimerScale");
        iTween.ValueTo(gameObject, animParams);

        yield return new WaitForSeconds(2f);

        enabled = true;
        totalTimeLabel.color = totalTimeDefaultColor;
        iTween.Stop(gameObject);
    }

    private void SetTotalTimerScale(float scale) {
        totalTimeLabel.transform.localScale = totalTimeDefaultScale * scale;
    }

    private IEnumerator UpdateTimer() {
        while (raceCtrl.IsInRace) {
            yield return new WaitForSeconds(0.2f);

            // E.g. a lap time of 75.345 s shows as 01:15:34.
            var curTime = TimeSpan.FromSeconds(raceCtrl.GetLapTime());
            // Milliseconds are shown as hundredths, e.g. 345 ms shows as 34.
            totalTimeLabel.text = String.Format("{0:D2}:{1:D2}:{2:D2}", curTime.Minutes, curTime.Seconds, curTime.Milliseconds / 10);
        }
    }
}
