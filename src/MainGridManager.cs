/// <summary>
/// Main grid manager.
/// 
/// Main idea: when we choose main category, we should show scrollable list.
/// So we will add grid for each category, where every category is disabled by default.
/// Then when we press by some category button, we enable grid of this category and disable all others.
/// 
/// Also we have special button addition to any hint button, which we can press, when main grid is not visible,
/// So we hide current category grid and show main grid.
/// </summary>
/// 
using UnityEngine;



/// <summary>
/// Class where all category buttons are located.
/// 
/// NOTE: main buttons is located in buttons list with same order as in SetupGrid API
/// </summary>
public class MainGridManager : BaseSideSelectManager 
{
    /// <summary>
    /// When set, the next OnShow calls ResetDemo on the car and then clears the flag, so the reset
    /// happens once per request.
    /// </summary>
    public bool isNeedToResetCar = false;
    public SlotView slotPanel;
    public GameObject photoModeBtn;

	/// <summary>
	/// Refreshes the progress panel in CURRENT mode, optionally resets the demo car, then shows the
	/// slot panel and footer and hides the photo mode button.
	/// </summary>
	public override void OnShow()
    {
        if(progressPanelMng != null)
        {
            progressPanelMng.UpdateProgressPanel(ProgressPanel.PROGRESS_MODE.CURRENT);
        }

        if(isNeedToResetCar)
        {
            ResetCarInMainMenu();
        }
        slotPanel.Show();
        photoModeBtn.SetActive(false);
        MainMenuManager.menuManagerInstance.ShowFooter();
    }

    public override void OnHide()
    {
        slotPanel.Hide();
        MainMenuManager.menuManagerInstance.HideFooter();
    }

    /// <summary>
    /// Clears the flag after resetting so that a later OnShow does not reset the car again.
    /// </summary>
    private void ResetCarInMainMenu()
    {
        car.ResetDemo();
        isNeedToResetCar = false;
    }
}
