/*
 * Moves a camera between its starting pose and a target pose for car-loading mode. One tween value
 * blends position, rotation and vignette intensity, and the flare layer is turned off while the
 * mode is on. Awake stores the starting values that every blend begins from.
 */
using UnityEngine;
using System.Collections;

public class ShopCameraMover : MonoBehaviour {
    public Vector3 targetPos;
    public Vector3 targetRot;
    public float vignetIntensity = 12f;

    private Transform tr;

   
    Vignetting vignet;
    Behaviour flareLayer;
    float defaultVignetting;
   

    Vector3 defaultPos;
    Quaternion defaultRot;

    void Awake() {
      
        vignet = GetComponent<Vignetting>();
        defaultVignetting = vignet.intensity;
     
        tr = transform;
        defaultPos = tr.localPosition;
        defaultRot = tr.localRotation;

    }

    public void ToggleCarLoadMode(bool isOn) {
        var animeParams = new Hashtable();
        animeParams.Add("time", 0.5f);
        animeParams.Add("from", isOn ? 0f : 1f);
        animeParams.Add("to", isOn ? 1f : 0f);
        // iTween calls SetParameters by name with values from 0 to 1 over half a second; at 0.5
        // the camera sits halfway between its default and target poses.
        animeParams.Add("onupdate", "SetParameters");
        animeParams.Add("oncomletetarget", gameObject);

        iTween.ValueTo(gameObject, animeParams);
        
        if (flareLayer == null) {
            flareLayer = (Behaviour)GetComponent("FlareLayer");
        }
        
        flareLayer.enabled = !isOn;
    }

    private void SetParameters(float val) {
        tr.localPosition = Vector3.Lerp(defaultPos, targetPos, val);
        tr.localRotation = Quaternion.Lerp(defaultRot, Quaternion.Euler(targetRot), val);

        // Change filters 
        vignet.intensity = Mathf.Lerp(defaultVignetting, vignetIntensity, val);
    }
}
