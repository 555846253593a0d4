/*
 * Enables or disables an assigned component from a bound boolean.
 */
using UnityEngine;

public class NguiComponentEnabledBinding : NguiBooleanBinding 
{
	public MonoBehaviour target;

    protected override void ApplyNewValue(bool val)
    {
        target.enabled = val;
    }
}
