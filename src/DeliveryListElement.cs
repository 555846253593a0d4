/*
 * One row of the delivery list window. It shows a pending part's name and level, a countdown to
 * its delivery stamp and a progress bar, plus a button that finishes the delivery at once for 2
 * premium currency. Init must run first, because Update skips all work while the element is null.
 * When the countdown goes negative, or a paid fast delivery succeeds, the row asks its window to
 * remove it, and its OnDestroy then makes the parent grid reposition.
 */
using UnityEngine;
using System;
using S;

public class DeliveryListElement : MonoBehaviour
{
	public UILabel elementName;
	public UILabel deliveryTime;
	public GameObject fastDeliverButton;
	public GameObject iconPlace;
	public UISlider progressBar;

	TuningElementData element;
	/// <summary>
	/// Full delivery duration in minutes. It is the denominator of the progress bar.
	/// </summary>
	int timeToDeliver;
	DeliveryListWindow window;
	
	public void Init(Car _car, TuningElementData _element, int _timeToDeliver, DeliveryListWindow _window)
	{
		element = _element;
		timeToDeliver = _timeToDeliver;
		window = _window;

		elementName.text = UIHelper.GetElementName(element.category) + " " +
			UIHelper.ToRoman(element.level);

		fastDeliverButton.GetComponentInChildren<UILabel>().text = "$real " + 2;

		// The icon request names the car model and passes CreateIcon as the builder for the widget
		// under iconPlace.
		IconToLoad icon = new IconToLoad("car_" + _car.model,
		                                 iconPlace,
		                                 CreateIcon);
		Global.AssetBundleManager.LoadIcon(icon);
		UIEventListener.Get(fastDeliverButton).onClick += OnFastDeliver;
	}

	void OnDestroy()
	{
		// Only a UIGrid parent is told to reposition, so the remaining rows close the gap.
		UIGrid grid = transform.parent.GetComponent<UIGrid>();
		if(grid != null)
		{
			grid.repositionNow = true;
		}
	}

	void Update()
	{
		if(element == null)
		{
			return;
		}
		TimeSpan ts = TimeUtils.ConvertFromUnixTimestamp(element.deliverTimeStamp) - Global.Server.ServerTime;
		if (ts >= TimeSpan.Zero) 
		{
			// Whole hours, days included, so a wait of 25h shows as 25:00:00.
			deliveryTime.text = string.Format("{0:D2}:{1:D2}:{2:D2}",
			                                  (int)ts.TotalHours,
			                                  ts.Minutes,
			                                  ts.Seconds);
			// The bar fills as time runs out. With 60 minutes total and 15 left, 1 - 15/60 gives
			// 0.75.
			progressBar.sliderValue = 1 - (float)(ts.TotalMinutes / timeToDeliver);
		} 
		else 
		{
			// Once the stamp is in the past, the row removes itself. RemoveElement also destroys
			// this object.
			window.RemoveElement(gameObject);
		}
	}

	void OnFastDeliver(GameObject go)
	{
		// This only checks the funds. The money is spent later, in ProcessFastDeliver, which the
		// buy popup calls on confirmation.
		if(Global.MoneySystem.IsEnoughReal(2))
		{
			string desc = string.Format(UIHelper.GetLocal("UI_INFO_FAST_DELIVER"), 2);
			PopupScreenFactory.ShowBuyScreen("UI_LABEL_FAST_DELIVER",
			                                 desc,
			                                 "UI_BUTTON_BUY_PRICE",
			                                 2,
			                                 ProcessFastDeliver
				                             );
		}
		else
		{
			Global.MoneySystem.ShowNotEnoughMoneyWindow();
			// Without enough currency, the list window closes after the not-enough-money prompt is
			// opened.
			window.Close();
		}
	}

	void ProcessFastDeliver()
	{
		if(Global.MoneySystem.SpendReal(2))
		{
			// The stamp is zeroed only when the spend succeeds. The manager's IsElementTimePassed
			// then treats the part as delivered.
			element.deliverTimeStamp = 0;
			window.RemoveElement(gameObject);
		}
	}

	UITexture CreateIcon(IconToLoad icon)
	{
		UITexture newObject = NGUITools.AddWidget<UITexture>(icon.parent);
		// Each icon gets its own material instance holding the loaded texture. MakePixelPerfect
		// then sizes the widget to that texture.
		newObject.material = new Material(Shader.Find("Unlit/Transparent Colored"));
		newObject.material.mainTexture = icon.loadedTexture;
		newObject.transform.localPosition = Vector3.zero;
		newObject.MakePixelPerfect();
		return newObject;
	}
}
