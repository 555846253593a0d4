/*
 * Uses the same -1/0/1 signs as Direction for reverse, none and forward.
 */
using UnityEngine;

namespace AnimationOrTween
{
    public enum DisableCondition
    {
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1
    }
}
