/*
 * Car-specific shop controller. Each time a model is set, it shows either install controls (change
 * and sell) or buy controls, depending on whether the current car is owned. Button clicks become
 * the car's buy and sell requests. carManager is taken from CarPurchaseManager in Start, so
 * SetEntity relies on Start having run.
 */
using UnityEngine;
using S;

public class CarShopManager : BaseShopManager
{
    private CarPurchaseManager carManager;

    protected override void Start()
    {
        base.Start();
        carManager = CarPurchaseManager.instance;
    }

    public override void SetEntity(S.CarModel mdl)
    {
        base.SetEntity(mdl);
        UpdateControls(mdl);
    }

    private void UpdateControls(S.CarModel mdl)
    {
        // Ownership is checked for the current car through carManager, not for the mdl argument.
        if (carManager.IsCurCarOwned())
        {
            ShowInstallControls(mdl);
            // On the install panel the change button is routed to OnShopBtnClick, so it issues
            // TryBuyCar with that button's car and money type.
            installMng.SubscribeOnButton(OnShopBtnClick, OnSellCarClick);
        }
        else
        {
            ShowBuyControls(mdl);
            buyMng.SubscribeOnButton(OnShopBtnClick);
        }
    }

    public override void OnShopBtnClick(InstallButton btn)
    {
        RacingLog.Log("Car OnShopBtnClick");
        car.TryBuyCar(btn.GetCarID(), btn.btnMoneyType);
    }

    public void OnSellCarClick(InstallButton btn)
    {
        RacingLog.Log("Car OnShopBtnClick");
        car.TrySellCar(btn.GetCarID());
    }

    protected override void ShowBuyControls(S.CarModel mdl)
    {
        base.ShowBuyControls(mdl);
        buyMng.SetEntity(mdl);
    }

    protected override void ShowInstallControls(S.CarModel mdl)
    {
        base.ShowInstallControls(mdl);
        installMng.SetEntity(mdl);
    }
}
