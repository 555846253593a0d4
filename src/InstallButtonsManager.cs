/*
 * Drives a group of three InstallButtons: an in-game buy button, a real-money buy button and a
 * handler button for install, uninstall or car change. ShowBuyControls and ShowInstallControls
 * swap between the two sets, SetID hands the same part or car to all three, and in CAR mode a buy
 * click is sent to the car.
 */
using UnityEngine;

public class InstallButtonsManager : MonoBehaviour 
{
    public enum MODE
    {
        TUNING,
        CAR
    }

    public enum STATES
    {
        NULL,
        INSTALL,
        UNINSTALL,
        CHANGE_CAR
    }

    public MODE mode;

    public InstallButton ingame;
    public InstallButton real;
    public InstallButton handler;

    public string installKey;
    public string uninstallKey;
    public string changeCarKey;

    grgCar car;

    public void Init( grgCar newCar )
    {
        car = newCar;
    }

    public void ShowBuyControls( bool isEnoughIngame, bool isEnoughReal )
    {
        handler.Activate(false);
        
        ingame.Activate(true);
        ingame.Enable( isEnoughIngame );

        real.Activate(true);
        real.Enable( isEnoughReal );
    }

    public void ShowInstallControls( STATES state )
    {
        ingame.Activate(false);
        real.Activate(false);
        
        handler.Activate(true);
        handler.Enable( true );

        // STATES.NULL matches no case, so the handler keeps whatever key it had before.
        switch( state )
        {
            case STATES.INSTALL:
                handler.SetKey( installKey );
                break;
            case STATES.UNINSTALL:
                handler.SetKey( uninstallKey );
                break;
            case STATES.CHANGE_CAR:
                handler.SetKey( changeCarKey );
                break;
        }
    }

    public void SetID( S.TuningCat newId )
    {
        handler.SetID(newId);
        ingame.SetID(newId);
        real.SetID(newId);
    }

    public void SetID( S.CarModel newId )
    {
        handler.SetID(newId);
        ingame.SetID(newId);
        real.SetID(newId);
    }

    public S.TuningCat GetPartID()
    {
        return handler.GetPartID();
    }
	
	public void OnBuyBtnClick( InstallButton invokeBtn )
	{
		switch( mode )
		{
			case MODE.TUNING:
				break;
			case MODE.CAR:
				// Init must have supplied the car before a click in CAR mode; in TUNING mode
				// clicks are ignored here.
				car.TryBuyCar( invokeBtn.GetCarID(), invokeBtn.btnMoneyType );
				break;
		}
	}
}
