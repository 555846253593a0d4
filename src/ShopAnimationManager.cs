/*
 * Reloads the main menu's preview car with the model the menu already reports as current.
 */
using UnityEngine;

public class ShopAnimationManager : MonoBehaviour {
    void OnClosed() {
        var menuManager = MainMenuManager.menuManagerInstance;
        menuManager.ChangePreviewCar(menuManager.GetPreviewCarModel());
    }
}
