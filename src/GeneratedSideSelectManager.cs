/*
 * Serves as the base for side panels whose buttons are generated at runtime. Init builds the grid
 * through the virtual SetupGrid, which destroys old buttons via Reset and lets subclasses add new
 * ones with the child GridGenerator. Every child object's click goes to OnGridButtonClicked, which
 * highlights the clicked button. OnShow refreshes progress rates, repositions the grid and picks a
 * default; OnHide unselects all buttons and can flag the main grid to reset the car.
 */
using UnityEngine;
using System.Collections.Generic;

using S;
public class GeneratedSideSelectManager : BaseSideSelectManager
{
    protected List<GameObject> buttons = new List<GameObject>();
    protected GridGenerator gridGenerator;

    public GameObject trackItem;
    public GameObject garageItem;

    public bool isSelectDefaultOnShow = false;

    public bool isResetCarOnExit = true;
    /// <summary>
    /// SetupEventListener stores this screen on every child tagged Button, as its invokeScreenID.
    /// </summary>
    public ScreensManager.SCREEN windowToShowOnBtnClick = ScreensManager.SCREEN.NONE;

    protected virtual void Awake()
    {
        gridGenerator = GetComponentInChildren<GridGenerator>();
    }

    protected virtual void Start()
    {
        SetupEventListener();
    }

    public override void Init(GameObject activeCar)
    {
        base.Init(activeCar);

        // The grid is built with the object active, then the earlier active state is restored, so
        // a hidden panel gets its buttons without staying visible.
        var state = gameObject.activeSelf;
        NGUITools.SetActive(gameObject, true);
        SetupGrid();
        NGUITools.SetActive(gameObject, state); 
    }

    public override void OnHide()
    {
        base.OnHide();
        foreach (GameObject btn in buttons)
        {
            btn.GetComponent<GridButton>().Unselect();
        }
        ShopDispatcher.instance.HideAll();
        if (isResetCarOnExit)
        {
            ScreensManager.instance.GetMainGridManager().isNeedToResetCar = true;
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        UpdateButtonsRate();
        gridGenerator.InitButtons();
        SelectDefault();
    }

    public override void Reset()
    {
        foreach (GameObject btn in buttons)
        {
            Destroy(btn);
        }
        buttons.Clear();
        gridGenerator.InitButtons();
    }

    public void UpdateButtonsRate()
    {
        foreach (GameObject btn in buttons)
        {
            TuningGridButton tGBtn = btn.GetComponent<TuningGridButton>();
            if (tGBtn != null)
            {
                // Only tuning buttons get a rate, read from the car's tuning progress for the
                // button's part type.
                float rate = car.GetTuningData().GetProgress(tGBtn.GetID());
                tGBtn.SetRate(rate);
            }
        }
    }

    protected virtual void SetupGrid()
    {
        Reset();
    }

    protected virtual void SetupEventListener()
    {
        // Covers this object's own transform and all active children, and every one of them gets
        // the click handler, not just the tagged buttons.
        Transform[] ts = GetComponentsInChildren<Transform>();
        foreach (Transform t in ts)
        {
            //add listener for open allways screens events
            if (t.CompareTag("Button"))
            {
                t.gameObject.GetComponent<BaseButton>().invokeScreenID = windowToShowOnBtnClick;
            }
            UIEventListener.Get(t.gameObject).onClick += OnGridButtonClicked;
        }
    }

    protected void StreamTexture(IconToLoad texture)
    {
        Global.AssetBundleManager.LoadIcon(texture);
    }

    protected virtual UITexture CreateIcon(IconToLoad icon)
    {
        if (icon.parent == null)
        {
            RacingLog.LogError("Icon " + icon.name + " loaded but has no parent");
            return null;
        }

        // Placeholder sprites named no_icon are removed before the loaded texture is added in
        // their place.
        UISprite[] sprites = icon.parent.GetComponentsInChildren<UISprite>();
        foreach (UISprite sprite in sprites)
        {
            if (sprite.spriteName == "no_icon")
            {
                Destroy(sprite.gameObject);
            }
        }

        UITexture newTexture = NGUITools.AddWidget<UITexture>(icon.parent);
        newTexture.material = new Material(Shader.Find("Unlit/Transparent Colored"));
        newTexture.material.mainTexture = icon.loadedTexture;
        newTexture.transform.localPosition = new Vector3(-23f, -11f, -10);
        // The pixel-perfect size is taken first, then shrunk to two thirds: a 90 by 60 texture
        // ends at 60 by 40.
        newTexture.MakePixelPerfect();
        newTexture.transform.localScale = new Vector3(newTexture.transform.localScale.x / 1.5f, newTexture.transform.localScale.y / 1.5f, 1);

        // apply selection color
        newTexture.color = icon.color;

        return newTexture;
    }
    
    protected virtual void OnGridButtonClicked(GameObject go)
    {
        // A clicked object that is not in the list, such as the panel itself, leaves every button
        // unselected.
        foreach (GameObject btn in buttons)
        {
            GridButton gBtn = btn.GetComponent<GridButton>();
            if (btn != go)
            {
                gBtn.Unselect();
            }
            else {
                gBtn.Select();
            }
        }
    }

    protected virtual void SelectDefault()
    {
        if (isSelectDefaultOnShow)
        {
            if (buttons.Count > 0)
            {
                // Where SetupEventListener has hooked the button, sending OnClick goes through its
                // UIEventListener and reaches OnGridButtonClicked like a real click.
                buttons[0].SendMessage("OnClick");
            }
        }
    }

    public void SetActiveButton(int idx)
    {
        // idx must be a valid index into buttons, which are in creation order.
        buttons[idx].SendMessage("OnClick");
    }
}
