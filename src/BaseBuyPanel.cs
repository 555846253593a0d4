/*
 * Base buy panel that sits on a UIPanel and passes clicks on its InstallButton children to
 * subscribers. SetEntity shows the panel, then passes the part category or car model to the
 * SetPartsButtonsID or SetCarButtonsID hook, which subclasses override to tag their buttons. Show
 * and Hide both drop every subscriber, so callers have to subscribe through SubscribeOnButton
 * after showing the panel.
 */
using UnityEngine;
using System;
using S;

public class BaseBuyPanel : MonoBehaviour
{
    public Action<InstallButton> onButtonClick;

    protected UIPanel panel;
    protected CarPurchaseManager carManager;
    
    public void SubscribeOnButton(Action<InstallButton> callback)
    {
        onButtonClick += callback;
    }

    protected virtual void Awake()
    {
        panel = GetComponent<UIPanel>();
    }

    protected virtual void Start()
    {
        // carManager is only set in Start, so a subclass that reads it in SetEntity needs Start to
        // have run first.
        carManager = CarPurchaseManager.instance;
    }

    public virtual void SetEntity(SellingTuningElement element, int stage)
    {
        Show();

        SetPartsButtonsID(element.GetPartType());
    }

    public virtual void SetEntity(S.CarModel mdl)
    {
        Show();
		
        SetCarButtonsID(mdl);
    }

    public virtual void Show()
    {
        panel.enabled = true;
        foreach (Collider collider in GetComponentsInChildren<Collider>())
        {
            collider.enabled = true;
        }

        ClearSubscribers();
    }

    public virtual void Hide()
    {
        panel.enabled = false;
        EnableButtons(false);
        foreach (Collider collider in GetComponentsInChildren<Collider>())
        {
            collider.enabled = false;
        }

        ClearSubscribers();
    }

    /// <summary>
    /// Click on one of the panel's buttons; the subscribers get that button.
    /// </summary>
    public virtual void OnShopBtnClick(GameObject go)
    {
        if (onButtonClick != null)
        {
            onButtonClick(go.GetComponent<InstallButton>());
        }
    }

    public bool IsActive()
    {
        return panel.enabled;
    }

    public virtual void EnableButtons(bool isEnable)
    { }

    protected virtual void SetPartsButtonsID(TuningCat id)
    { }

    protected virtual void SetCarButtonsID(CarModel id)
    { }
    
    protected virtual void ClearSubscribers()
    {
        if (onButtonClick == null) return;

        // GetInvocationList returns an array, so removing each handler while looping over it works
        // and leaves onButtonClick null.
        foreach (Action<InstallButton> action in onButtonClick.GetInvocationList())
        {
            onButtonClick -= action;
        }
    }
}
