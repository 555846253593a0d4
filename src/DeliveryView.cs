/*
 * Shows the delivery button only while the delivery list has entries, and opens the delivery list
 * popup when it is clicked. After global init it subscribes to list add, remove and clear events
 * and to main-menu init. It also listens to the racing menu, which hides the button while shown
 * and triggers a recheck when hidden. OnDestroy removes each subscription, guarding against
 * sources already gone.
 */
using UnityEngine;

public class DeliveryView : MonoBehaviour
{
	#region INSPECTOR
	public GameObject deliveryButton;
	public RacingMenu racingMenu;
	#endregion
    private DeliveryDataManager model;

    #region INIT
	private void Start()
	{
		Global.CallAfterInit(Init);
	}

	private void Init()
	{
		model = Global.DeliveryManager;

		model.OnElementAdd += CheckElements;
		model.OnElementRemove += CheckElements;
		model.OnListCleared += CheckAll;

		MainMenuManager.menuManagerInstance.OnMenuInit += CheckAll;
		racingMenu.OnMenuShow += HideInfoButton;
		racingMenu.OnMenuHide += CheckAll;

		UIEventListener.Get(deliveryButton).onClick += ShowListWindow;
	}		

	private void OnDestroy()
	{
		if (model != null)
		{
			model.OnElementAdd -= CheckElements;
			model.OnElementRemove -= CheckElements;
			model.OnListCleared -= CheckAll;
		}

		if (MainMenuManager.menuManagerInstance != null)
		{
			MainMenuManager.menuManagerInstance.OnMenuInit -= CheckAll;
		}
		if (racingMenu != null)
		{
			racingMenu.OnMenuShow -= HideInfoButton;
			racingMenu.OnMenuHide -= CheckAll;
		}
	}	

    #endregion

    /// <summary>
    /// The category is ignored by CheckElements; NONE just fills the parameter so parameterless
    /// events can share the same check.
    /// </summary>
    private void CheckAll()
	{
		CheckElements(S.TuningCat.NONE);
	}

	private void CheckElements(S.TuningCat partType)
	{
		// While the parent is inactive the button is left as is, to be set by a later event that
		// finds the parent active.
		if(deliveryButton.transform.parent.gameObject.activeSelf == false)
		{
			return;
		}

		deliveryButton.SetActive(!model.IsDeliveryListEmpty());
	}

	private void HideInfoButton()
	{
		deliveryButton.SetActive(false);
	}

	private void ShowListWindow(GameObject go)
	{
		PopupScreenFactory.ShowDeliveryListWindow("UI_LABEL_DELIVERY_LIST", "UI_INFO_DELIVERY_LIST", null,"UI_LABEL_OK");
	}
}
