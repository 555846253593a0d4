/*
 * Hides the menu money indicator while its panel is shown and restores it on hide.
 */
using UnityEngine;

public class MoneyIndicatorHider : MonoBehaviour
{
    void OnShow()
    {
        MainMenuManager.menuManagerInstance.HideMoneyIndicator();
    }

    void OnHide()
    {
        MainMenuManager.menuManagerInstance.ShowMoneyIndicator();
    }
}
