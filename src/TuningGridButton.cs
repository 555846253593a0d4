/*
 * Grid button keyed by tuning part type, which is also mirrored into the string ID.
 */
using UnityEngine;

using S;

public class TuningGridButton : GridButton
{
    private TuningCat id;

    public TuningCat GetID()
    {
        return id;
    }

    public void SetID(TuningCat newId)
    {
        id = newId;
        strID = newId.ToString();
    }
}
