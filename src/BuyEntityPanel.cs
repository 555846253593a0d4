/*
 * Buy panel that offers a part or car for in-game money, real money, or for free, through three
 * InstallButtons. The base SetEntity shows the panel and tags all three buttons with the entity
 * id. SetPrice then picks the layout from the price: free when both amounts are 0, real-only when
 * only the in-game amount is 0, and both paid buttons otherwise. The offer label shows the buy key
 * at stage 1 and the upgrade key at any other stage.
 */
using UnityEngine;
using S;

public class BuyEntityPanel : BaseBuyPanel
{
    public GameObject ingameBtnObj;
    public GameObject realBtnObj;
    public GameObject freeBtnObj;
    public UILabel typeLabel;
    public UILabel orLabel;
    public UILabel offerLabel;

    public string upgradeKey;
    public string buyKey;
    public string freeKey;

    private InstallButton ingameButton;
    private InstallButton realButton;
    private InstallButton freeButton;

    protected override void Awake()
    {
        base.Awake();

        // The buttons are found under the configured objects after base.Awake has cached the
        // panel.
        ingameButton = ingameBtnObj.GetComponentInChildren<InstallButton>();
        realButton = realBtnObj.GetComponentInChildren<InstallButton>();
        freeButton = freeBtnObj.GetComponentInChildren<InstallButton>();
    }
    
    public override void SetEntity(SellingTuningElement element, int stage)
    {
        base.SetEntity(element, stage);

        SetPrice(element.GetPrice(stage), element.IsCanBuy(stage), stage);
    }

    public override void SetEntity(S.CarModel mdl)
    {
        base.SetEntity(mdl);

        // Cars use the current car price from carManager and are always buyable at stage 1, so the
        // buy wording is shown; carManager is only set once Start has run.
        SetPrice(carManager.GetCurCarPrice(), true, 1);
    }

    public override void Hide()
    {
        base.Hide(); 
    }

    void SetPrice(Money price, bool isCanBuy, int stage)
    {
        realButton.Enable(isCanBuy);
        ingameButton.Enable(isCanBuy);

        // Example: Ingame 0, Real 50 gives the unique offer with only the real button; Ingame 100,
        // Real 50 gives the standard offer with both buttons and the "or" label; both 0 gives the
        // free offer.
        if (price.Ingame == 0 && price.Real == 0)
        {
            ShowFreeOffer();
        }
        else if (price.Ingame == 0 && price.Real != 0)
        {
            ShowUniqueOffer(stage);
        }
        else
        {
            ShowStandartOffer(stage);
        }

        // The free button gets a localization key as its caption, while the paid buttons get their
        // raw amounts as text.
        if (price.Ingame == 0 && price.Real == 0)
        {
            freeButton.SetCaption("UI_LABEL_BUY_FOR_FREE");
        }
        else
        {
            ingameButton.SetCaption(price.Ingame.ToString());
            realButton.SetCaption(price.Real.ToString());
        }

        // During the tutorial, this overrides the earlier Enable and disables the real-money
        // button whatever isCanBuy was.
        if (Global.TutorialManager.IsTutorialActive())
        {
            realButton.Enable(false);
        }
    }

    public override void EnableButtons(bool isEnable)
    {
        base.EnableButtons(isEnable);

        // The free button is left out, so the EnableButtons(false) call from Hide does not disable
        // it.
        realButton.Enable(isEnable);
        ingameButton.Enable(isEnable);
    }

    protected override void SetPartsButtonsID(TuningCat id)
    {
        realButton.SetID(id);
        ingameButton.SetID(id);
        freeButton.SetID(id);
    }

    protected override void SetCarButtonsID(CarModel id)
    {
        realButton.SetID(id);
        ingameButton.SetID(id);
        freeButton.SetID(id);
    }

    void SetOfferType(int stage)
    {
        if (stage == 1)
        {
            offerLabel.text = Localization.instance.Get(buyKey);
        }
        else
        {
            offerLabel.text = Localization.instance.Get(upgradeKey);
        }
    }

    void ShowFreeOffer()
    {
        orLabel.gameObject.SetActive(false);
        typeLabel.gameObject.SetActive(false);
        freeButton.Show();
        ingameButton.Hide();
        realButton.Hide();
        offerLabel.text = Localization.instance.Get(freeKey);
    }

    void ShowUniqueOffer(int stage)
    {
        orLabel.gameObject.SetActive(false);
        typeLabel.gameObject.SetActive(true);
        realButton.Show();
        ingameButton.Hide();
        freeButton.Hide();
        SetOfferType(stage);
    }

    void ShowStandartOffer(int stage)
    {
        orLabel.gameObject.SetActive(true);
        typeLabel.gameObject.SetActive(false);
        ingameButton.Show();
        realButton.Show();
        freeButton.Hide();
        SetOfferType(stage);
    }
}
