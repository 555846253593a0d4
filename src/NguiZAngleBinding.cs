/*
 * Binds a number to the object's Z rotation, read as the angle divided by maxDegree and written
 * back as the value times maxDegree.
 */
using System;
using UnityEngine;

[Serializable]
public class NguiZAngleBinding : NguiPollingCustomBoundsNumericBinding
{
    public float maxDegree = -180;

    private Transform target;

    public override void Awake()
    {
        base.Awake();
        target = gameObject.transform;
    }

    protected override double GetValue()
    {
        // With the default -180, SetValue(0.5) sets z to -90, which Unity reports back as 270, so
        // this returns -1.5.
        if (target != null && maxDegree != 0)
            return target.eulerAngles.z / maxDegree;
        else
            return 0;
    }

    protected override void SetValue(double val)
    {
        if (target != null)
            target.eulerAngles = new Vector3(target.eulerAngles.x, target.eulerAngles.y, (float)val * maxDegree);
    }
}
