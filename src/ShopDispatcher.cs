/*
 * Gives access to the car shop and parts shop components on this object through a static instance
 * that is set in Awake and cleared in OnDestroy. The GetShopManager overloads pick the shop by
 * argument type alone. GetSelectedStage and HideAll forward to the shops.
 */
using UnityEngine;

public class ShopDispatcher : MonoBehaviour
{
    public static ShopDispatcher instance;

    private PartsShopManager partsShop;
    private CarShopManager carShop;

    private BaseShopManager activeShop;

    private void Awake()
    {
        instance = this;
        carShop = GetComponent<CarShopManager>();
        partsShop = GetComponent<PartsShopManager>();
    }

    private void OnDestroy()
    {
        instance = null;
    }

    public BaseShopManager GetShopManager(SellingTuningElement element)
    {
        return partsShop;
    }

    public BaseShopManager GetShopManager(S.CarModel mdl)
    {
        return carShop;
    }

    public int GetSelectedStage()
    {
        return partsShop.GetSelectedStage();
    }

    public void HideAll()
    {
        carShop.HideAll();
        partsShop.HideAll();
    }
}
