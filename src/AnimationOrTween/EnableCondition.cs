/*
 * A two-valued choice whose zero member, DoNothing, is the enum's default value.
 */
using UnityEngine;

namespace AnimationOrTween
{
    public enum EnableCondition
    {
        DoNothing = 0,
        EnableThenPlay = 1
    }
}
