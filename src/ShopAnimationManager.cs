using UnityEngine;

public class ShopAnimationManager : MonoBehaviour {
    /// <summary>
    /// When the shop closes, the preview car is reloaded from the menu manager's current preview
    /// model.
    /// </summary>
    void OnClosed() {
        var cm = MainMenuManager.menuManagerInstance;
        cm.ChangePreviewCar(cm.GetPreviewCarModel());
    }
}
