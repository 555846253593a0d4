/*
 * Shows a wrong-way label and, while it is on, pulses its scale between 100% and 95% every 0.1 s
 * through iTween. Turning it off stops the tween.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class WrongWayInfo : MonoBehaviour {
    public Text wrongWayLabel;
    
    private Vector3 defaultScale;

    private void Awake() {
        wrongWayLabel.enabled = false;
    }
    
    private void Start() {
        defaultScale = wrongWayLabel.transform.localScale;
    }


    public void ToggleWrongWay(bool isOn) {
        wrongWayLabel.enabled = isOn;

        if (isOn) {
            var animParams = new Hashtable();
            animParams.Add("looptype", iTween.LoopType.pingPong);
            animParams.Add("time", 0.1f);
            animParams.Add("from", 1f);
            animParams.Add("to", 0.95f);
            // iTween invokes SetLabelValue by name with each tweened value, scaling from the size
            // captured in Start.
            animParams.Add("onupdate", "SetLabelValue");
            iTween.ValueTo(gameObject, animParams);
        } else {
            iTween.Stop(gameObject);
        }
    }

    private void SetLabelValue(float val) {
        wrongWayLabel.transform.localScale = defaultScale * val;
    }

}
