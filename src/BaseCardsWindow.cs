/*
 * Popup window that lays out card buttons and enables its OK button based on events from the cards
 * manager. Start creates one button for each entry of cardBtnPlace and registers it with
 * cardsManager. It then disables OK and subscribes to the manager's state-text and all-opened
 * events, and OnDestroy removes those subscriptions. When all cards are open, OK is enabled, and
 * clicking it hides this screen.
 */
using UnityEngine;
using S;

public class BaseCardsWindow : BasePopupWindow
{
    public UIEventListener okButton;
    public GameObject cardBtnPrefab;
    public Transform[] cardBtnPlace;

    public CardsManagerBase cardsManager;

    protected override void Start()
    {
        base.Start();

        int i = 0;
        foreach (Transform place in cardBtnPlace)
        {
            // Each button is parented to its slot with zero local offset and unit scale, so it
            // takes the slot's placement exactly.
            GameObject btn = Instantiate(cardBtnPrefab) as GameObject;
            btn.transform.parent = place;
            btn.transform.localPosition = Vector3.zero;
            btn.transform.localRotation = Quaternion.identity;
            btn.transform.localScale = Vector3.one;
            // Names run card_0, card_1, and so on, in the order of cardBtnPlace.
            btn.name = "card_" + (i++);

            cardsManager.AddCard(btn);
        }

        ToggleOkButton(false);
        cardsManager.OnCardStateChanged += UpdateState;
        cardsManager.OnAllCardsOpened += OnAllCardsOpened;
    }

    protected override void OnDestroy()
    {
        okButton.onClick -= OnPopupOkButtonClick;
        if (cardsManager != null) 
        {
            cardsManager.OnCardStateChanged -= UpdateState;
            cardsManager.OnAllCardsOpened -= OnAllCardsOpened;
        }
    }
    
    protected void ToggleOkButton(bool isOn)
    {
        if (!Global.TutorialManager.IsTutorialActive())
        {
            ScreensManager.instance.ToggleBackButton(true);
        }

        // The collider decides whether OK can be clicked, and each EnableManagedItem child is
        // given the same on/off state.
        okButton.gameObject.collider.enabled = isOn;
        EnableManagedItem[] objects = okButton.GetComponentsInChildren<EnableManagedItem>();
        foreach (EnableManagedItem item in objects)
        {
            item.Enable(isOn);
        }

        // The handler is added only while onClick is empty, so enabling OK several times does not
        // stack handlers; disabling always removes it.
        if (isOn && okButton.onClick == null)
        {
            okButton.onClick += OnPopupOkButtonClick;
        }
        else if (!isOn)
        {
            okButton.onClick -= OnPopupOkButtonClick;
        }
    }

    protected virtual void OnPopupOkButtonClick(GameObject go)
    {
        ScreensManager.instance.HideScreen(GetComponent<CustomPanelManager>());
    }

    protected virtual void UpdateState(string text)
    {
        // The manager's text is written to infoText as given, without passing through
        // Localization.
        infoText.text = text;
    }

    protected virtual void OnAllCardsOpened(CardButton card)
    {
        ToggleOkButton(true);
    }
}
