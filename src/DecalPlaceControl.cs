/*
 * Holds scene references to a scale slider and a stepper, with no behavior of its own.
 */
using UnityEngine;

public class DecalPlaceControl : MonoBehaviour
{
    public UISlider scaleSlider;
    public CustomStepper   stepper;
}
