/*
 * Creates grid buttons from a prefab, adds an atlas icon and a localisation key, and names each
 * button by creation order so the sorted UIGrid repositioned in InitButtons keeps that order.
 * CenterGridByElementIdx scrolls the enclosing draggable panel so a given element lands near
 * mid-screen.
 */
using UnityEngine;

public class GridGenerator : MonoBehaviour
{
    public Vector3 trackScale = new Vector3(4.7f, 2.59f, 1f);
    public Vector3 ratingScale = new Vector3(0.82f, 0.82f, 1f);
    public Vector3 btnScale = new Vector3(0.405f, 0.405f, 1f);
    public UnityEngine.GameObject atlas;

    /// <summary>
    /// Grows with each button made and is used only in button names.
    /// </summary>
    private int idx = 0; //id for button for setting order in grid
    private UIGrid grid;
    
    void Awake()
    {
        grid = GetComponent<UIGrid>();
    }

    public void InitButtons()
    {
        grid.sorted = true;
        grid.Reposition();
    }

    public GameObject CreateGridElement(string iconName, string labelKey, bool isEnabled, GameObject itemGrid, BaseButton.BUTTON_TYPE btnType)
    {
        GameObject grItem = NGUITools.AddChild(gameObject, itemGrid);
        grItem.transform.localScale = btnScale;
        GridButton baseProps = grItem.GetComponent<GridButton>();
        // Padding in name for order in grid
        string prefix = ++idx < 10 ? "0" : string.Empty;
        grItem.name = prefix + idx.ToString() + "_" + iconName;
        var iconTexture = NGUITools.AddWidget<UISprite>(grItem);
        iconTexture.atlas = atlas.GetComponent<UIAtlas>();
        iconTexture.spriteName = UIHelper.CheckSpriteName(iconTexture.atlas, iconName);
        iconTexture.depth = 1;
        iconTexture.MakePixelPerfect();
        iconTexture.transform.localPosition = new Vector3(-24.5f, 0, 0);
        UILocalize localization = grItem.GetComponentInChildren<UILocalize>();
        if(localization != null)
            localization.key = labelKey;
        if (baseProps != null)
            baseProps.btnType = btnType;
        return grItem;
    }

    public GameObject CreateTuningGridButton(string iconName, string labelKey, bool isEnabled, GameObject itemGrid, BaseButton.BUTTON_TYPE btnType, S.TuningCat id)
    {
        GameObject grItem = CreateGridElement(iconName, labelKey, isEnabled, itemGrid, btnType);

        TuningGridButton tuningBtn = grItem.GetComponent<TuningGridButton>();
        // Prefabs without a TuningGridButton are returned with no ID set.
        if (tuningBtn != null)
            tuningBtn.SetID(id);

        return grItem;
    }

    public GameObject CreateCarGridButton(string iconName, string labelKey, bool isEnabled, GameObject itemGrid, BaseButton.BUTTON_TYPE btnType, S.CarModel id)
    {
        GameObject grItem = CreateGridElement(iconName, labelKey, isEnabled, itemGrid, btnType);

        CarGridButton tuningBtn = grItem.GetComponent<CarGridButton>();
        if (tuningBtn != null)
            tuningBtn.SetID(id);

        return grItem;
    }

    public void CenterGridByElementIdx(int idx, int numElements)
    {
        // This is the element's bottom edge, counted from the top; an element whose bottom lies
        // within the top half of the screen needs no scroll.
        float y = (idx + 1) * grid.cellHeight;
        if (y < Screen.height / 2)
            return;
            
        // The scroll brings the element's bottom to mid-screen, capped so the grid's end never
        // rises above the screen bottom. For example, cell height 100, screen 600, ten elements
        // and index 7 give 800; minus 300 is 500, which is capped at 400.
        y -= Screen.height / 2;
        if (y > numElements * grid.cellHeight - Screen.height)
            y = numElements * grid.cellHeight - Screen.height;
            
        //centering grid
        UIDraggablePanel panel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
        UIPanel clippingPanel = panel.GetComponent<UIPanel>();
        
        Vector3 localPosition = panel.transform.localPosition;
        localPosition.y = y;
        panel.transform.localPosition = localPosition;
        Vector4 clipRange = MainMenuManager.menuManagerInstance.SetPanelClipToCamSize(95.1267f);
        // The clip range moves by the opposite amount, so the visible window stays put while the
        // content moves.
        clipRange.y -= y;
        clippingPanel.clipRange = clipRange;
    }
}
