/*
 * Spawns one nitro fire effect per locator and drives them from the CarNitro on the same
 * GameObject. The nitro-on event lights them and enables this component, whose Update then
 * re-enables the fire every frame until the off event turns both off. SetLocators must run before
 * any fire update, because it creates the instance array.
 */
using UnityEngine;

public class NitroEffectToggle : MonoBehaviour {
    public GameObject firePrefab;

    private CarNitro nitro;
    private Transform[] locators;
    private NitroEffect[] instances;

    void Start () {
        // Starts disabled so Update only runs while nitro is on.
        enabled = false;
    }
	
    public void UpdateFire(bool isOn) {
        foreach (var e in instances) {
            e.Enable(isOn);
        }
    }

    public void SetLocators(Transform[] _locators) {
        locators = _locators;
        instances = new NitroEffect[locators.Length];

        for (int i = 0; i < locators.Length; i++) {
            var instance = Instantiate(firePrefab) as GameObject;
            var tr = instance.transform;
            tr.parent = locators[i];
            tr.localScale = Vector3.one;
            tr.localPosition = Vector3.zero;
            tr.localRotation = Quaternion.identity;

            instances[i] = instance.GetComponent<NitroEffect>();
        }
        
        nitro = GetComponent<CarNitro>();
        nitro.onNitroOn += EffectOn;
        nitro.onNitroOff += EffectOff;
    }

    void OnDestroy() {
        if (nitro != null) {
            nitro.onNitroOn -= EffectOn;
            nitro.onNitroOff -= EffectOff;
        }
    }

    private void EffectOn() {
        UpdateFire(true);
        enabled = true;
    }

    private void EffectOff() {
        UpdateFire(false);
        enabled = false;
    }

    void Update () {
        UpdateFire(true);
    }
}
