/*
 * Base for dial gauges: subclasses call RotatePointer each frame, which eases toward the scaled
 * value and turns the pointer about Z by degreeForUnit per eased unit.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseDashboardHUD : MonoBehaviour
{
    public Transform pointer;
    public float     degreeForUnit;

    private float lastValue = 0f;
    public float sensitivity = 0.5f;

    public float fakeCoeff = 1f;

    protected void RotatePointer( float val )
    {
        // With sensitivity 0.5, fakeCoeff 1 and a steady target of 100 from rest, successive calls
        // give 50, 75 and then 87.5.
        var easedValue = Mathf.Lerp( lastValue, val * fakeCoeff, sensitivity );
        var rotation = Quaternion.Euler( 0, 0, degreeForUnit * easedValue );
        lastValue = easedValue;
        pointer.localRotation = rotation;
    }
}
