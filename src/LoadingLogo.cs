/*
 * Switches the logo sprite to dimColor when DimLogo is called.
 */
using UnityEngine;

public class LoadingLogo : MonoBehaviour {

    public UISprite mainSprite;
    public Color dimColor;

    public void DimLogo()
    {
        this.mainSprite.color = dimColor;
    }
}
