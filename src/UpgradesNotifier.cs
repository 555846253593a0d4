/*
 * Suggests an affordable tuning upgrade. After global init, it rechecks whenever in-game money is
 * added or spent and when the car is ready. Each check empties the notification queue and adds at
 * most one hint, for the first part that in-game money can raise a level. Clicking the hint opens
 * the menu screen stored for that part and selects its button, using associations that menus
 * register through StoreMenuAssociation.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradesNotifier : MonoBehaviour
{
    public CarConstructor carConstructor;
    public CarTuningManager tuningManager;

    public static UpgradesNotifier instance = null;

    Dictionary<S.TuningCat, UpgradePartInMenu> menuAssociatons = new Dictionary<S.TuningCat, UpgradePartInMenu>();

    S.TuningCat  activeElementType = (S.TuningCat)221;

    struct UpgradePartInMenu
    {
        public GeneratedSideSelectManager   menu;
        public int                          buttonIdx;

        public UpgradePartInMenu( GeneratedSideSelectManager _menu, int idx )
        {
            menu = _menu;
            buttonIdx = idx;
        }
    }

    void Awake()
    {
        if( instance != null )
        {
            RacingLog.LogError( "More than one UpgradesNotifier in scene" );
            return;
        }

        instance = this;
    }

    void Start()
    {
        Global.CallAfterInit( Init );
    }

    void Init()
    {
        Global.MoneySystem.OnIngameAdd += FindPossibleUpgrade;
        Global.MoneySystem.OnIngameSpend += FindPossibleUpgrade;

        carConstructor.OnCarReady += FindPossibleUpgrade;

        if( tuningManager.GetTuningData() != null )
        {
            // Checks at once when tuning data is already there, instead of waiting for the next
            // money or car event.
            FindPossibleUpgrade();
        }
    }

    void OnDestroy()
    {
        if( Global.MoneySystem != null )
        {
            Global.MoneySystem.OnIngameAdd -= FindPossibleUpgrade;
            Global.MoneySystem.OnIngameSpend -= FindPossibleUpgrade;
        }

        if( tuningManager != null )
        {
            carConstructor.OnCarReady -= FindPossibleUpgrade;
        }
    }

    public void ClearMenuAssociations()
    {
        menuAssociatons.Clear();
    }

    public void StoreMenuAssociation( S.TuningCat partType, GeneratedSideSelectManager menu, int idx )
    {
        // The first association for a part wins; later ones are logged and dropped.
        if( menuAssociatons.ContainsKey( partType ) )
        {
            RacingLog.LogError("Trying to add menu association for " + partType + " but it's already exists");
            return; 
        }

        menuAssociatons.Add( partType, new UpgradePartInMenu(menu, idx) );
    }

    void FindPossibleUpgrade()
    {
        if( tuningManager.GetTuningData() == null )
        {
            RacingLog.Log( "FindPossibleUpgrade tuning manager is null" );
        }
        else
        {
            // ClearAll empties the whole queue, including notifications from other sources; one
            // already on screen stays.
            UINotifyManager.ClearAll();

            List<SellingTuningElement> parts = tuningManager.GetTuningData().GetAllParts();

            foreach( SellingTuningElement element in parts )
            {
                int curLevel = element.GetOwnedLevel();
                bool blocked = curLevel >= element.GetMaxLevelRestriction();

                // Skipped: parts at or above their level cap, parts that are not TechTuningElement
                // and parts being delivered.
                if( blocked || !(element is TechTuningElement) || element.IsInDeliver() )
                {
                    continue;
                }

                int nextPrice = element.GetPrice( curLevel + 1 ).Ingame;

                // A zero price is never offered; owned level 2, a level-3 price of 500 and 800
                // in-game money give a hint.
                if( nextPrice > 0 && nextPrice <= Global.MoneySystem.GetMoney().Ingame )
                {
                    string str = string.Format( UIHelper.GetLocal("UI_NOTIFY_INFO_BUY_UPGRADE"), element.LocalizedName );

                    UINotifyManager.Notify( "UI_NOTIFY_LABEL_BUY_UPGRADE", str, 10f, ProcessNotify );
                    
                    activeElementType = element.GetPartType();

                    // Returning here caps each check at one hint, taken in list order.
                    return;
                }
            }
        }
    }

    void ProcessNotify()
    {
        // Does nothing until a hint has set activeElementType; the indexer below throws if no menu
        // was stored for that part.
        if( activeElementType != (S.TuningCat)221 )
        {
            UpgradePartInMenu data = menuAssociatons[activeElementType];

            ScreensManager.instance.ShowScreen( data.menu.GetComponent<CustomPanelManager>().id );

            data.menu.SetActiveButton( data.buttonIdx );
        }
    }
}
