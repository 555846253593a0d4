/*
 * Base controller for a shop screen that coordinates a buy panel, install panels, a delivery panel
 * and a consumable panel. Awake fetches the BaseBuyPanel from buyPanel and the required
 * ShopDispatcher, and Start takes grgCar from the MainMenuManager instance. SetEntity marks the
 * shop active, UpdateEntity reapplies an entity only while it is active, and HideAll hides every
 * panel and clears that flag. The Show*Controls helpers hide the panels that should not be
 * visible; the base buy and install variants leave showing the chosen panel to subclasses.
 */
using UnityEngine;
using S;

[RequireComponent(typeof(ShopDispatcher))]
public class BaseShopManager : MonoBehaviour
{
    public GameObject buyPanel;
    public InstallPanelsManager installMng;
    public DeliverEntityPanel deliverPanel;
    public ConsumableEntityPanel consumablePanel;
    
    protected BaseBuyPanel buyMng;
    protected grgCar car;
    protected ShopDispatcher dispatcher;

    private bool isShopActive;

    protected virtual void Awake()
    {
        // buyPanel must carry a BaseBuyPanel or a subclass of it, because HideAll and the Show
        // helpers call Hide on it.
        buyMng = buyPanel.GetComponent<BaseBuyPanel>();
        dispatcher = GetComponent<ShopDispatcher>();
    }

    protected virtual void Start()
    {
        car = MainMenuManager.instance.GetComponent<grgCar>();
    }

    public virtual void SetEntity(SellingTuningElement element)
    {
        isShopActive = true;
    }

    public virtual void SetEntity(S.CarModel mdl)
    {
        isShopActive = true;
    }

    /// <summary>
    /// After HideAll, refresh calls are ignored, so an update does not reopen a closed shop.
    /// </summary>
    public void UpdateEntity(SellingTuningElement element)
    {
        if (isShopActive)
        {
            SetEntity(element);
        }
    }

    public void UpdateEntity(S.CarModel mdl)
    {
        if (isShopActive)
        {
            SetEntity(mdl);
        }
    }

    public virtual void OnShopBtnClick(InstallButton btn)
    {
        
    }

    public virtual void OnDeliverBtnClick(InstallButton btn)
    {
        
    }

    public virtual void HideAll()
    {
        installMng.Hide();
        buyMng.Hide();
        deliverPanel.Hide();
        consumablePanel.Hide();
        isShopActive = false;
    }

    public bool IsShopActive()
    {
        return isShopActive;
    }

    protected void ShowDeliverControls(SellingTuningElement element)
    {
        buyMng.Hide();
        installMng.Hide();
        // The delivery panel is given stage 0, which in BuyEntityPanel-style panels selects the
        // non-buy offer wording.
        deliverPanel.SetEntity(element, 0);
    }

    protected void ShowConsumingControls(SellingTuningElement element)
    {
        buyMng.Hide();
        installMng.Hide();
        deliverPanel.Hide();
        // The consumable panel is also set at stage 0, after every other panel is hidden.
        consumablePanel.SetEntity(element, 0);
    }

    protected virtual void ShowBuyControls(SellingTuningElement element)
    {
        installMng.Hide();
        deliverPanel.Hide();
        consumablePanel.Hide();
    }

    protected virtual void ShowInstallControls(SellingTuningElement element)
    {
        buyMng.Hide();
        deliverPanel.Hide();
        consumablePanel.Hide();
    }

    protected virtual void ShowBuyControls(S.CarModel mdl)
    {
        installMng.Hide();
        deliverPanel.Hide();
        consumablePanel.Hide();
    }

    protected virtual void ShowInstallControls(S.CarModel mdl)
    {
        buyMng.Hide();
        deliverPanel.Hide();
        consumablePanel.Hide();
    }
}
