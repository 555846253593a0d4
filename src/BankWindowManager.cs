/*
 * Bank pop-up window that wires three add-money buttons to the shared click handler, which only
 * logs which of the three was pressed; the base class calls SetupEventListener from Start.
 */
using UnityEngine;

public class BankWindowManager : BasePopUpScreenManager {

    public GameObject btnAddMoneySmall; 
    public GameObject btnAddMoneyMedium; 
    public GameObject btnAddMoneyLarge; 

    protected override void SetupEventListener() {
        base.SetupEventListener();
        UIEventListener.Get (btnAddMoneySmall).onClick += onButtonClick;
        UIEventListener.Get (btnAddMoneyMedium).onClick += onButtonClick;
        UIEventListener.Get (btnAddMoneyLarge).onClick += onButtonClick;
    }


    protected override void onButtonClick(GameObject button)
    {
        base.onButtonClick(button);

        // The clicked object is matched by reference against the three button fields; any other
        // object is ignored and nothing is logged.
        if (button == btnAddMoneySmall)
        {
            RacingLog.Log("Added small");
        }
        else if (button == btnAddMoneyMedium)
        {
            RacingLog.Log("Added medium");
        }
        else if (button == btnAddMoneyLarge)
        {
            RacingLog.Log("Added large");
        }
    }
}
