/*
 * Grid button for choosing a car model: SetID stores the model, mirrors it into the string ID and
 * shows that model's required level, while the tick sprite marks selection.
 */
using UnityEngine;

using S;

public class CarGridButton : GridButton
{

	private CarModel id;
    public UISprite tick;
    public UILabel levelRequirement;
    public Transform carIcon;

    public CarModel GetID()
    {
    	return id;
    }

    public void SetID(CarModel newId)
    {
        id = newId;
        strID = newId.ToString();
        levelRequirement.text = GameSettings.instance.GetCarClassData(newId).requireLevel.ToString();
    }

    public void SetSelection()
    {
        tick.enabled = true;
    }

    public void RemoveSelection()
    {
        tick.enabled = false;
    }

    public Transform GetCarIconTransform()
    {
        return carIcon;
    }
}
