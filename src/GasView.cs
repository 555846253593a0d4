/*
 * Shows the gas amount as a bar and label and opens the gas info popup. Init runs after global
 * init and subscribes to the gas model; changes to gas or refill time both call UpdateView.
 * UpdateView recolours the label by fill level and refreshes any popup held in buyPopUp. Clicking
 * the button shows either full-tank info or a refill offer.
 */
using UnityEngine;
using System;
using System.Collections;


public class GasView : MonoBehaviour
{
	public Color lowColor;
	public Color emptyColor;
	
	private Color okColor;
	
	GasModel model;
	public UILabel label;
	public UILabel maxValLabel;
	public UISlider bar;
	
	public UIEventListener button;

	private GasInfoWindow buyPopUp;
	
	void Start()
	{
		Global.CallAfterInit(Init);
		// The OK colour is taken from the max label's starting colour and reused for the amount
		// label.
		okColor = maxValLabel.color;
	}
	
	void Init()
	{
		button.onClick += ShowGasDescription;
		
		model = Global.GasModel;
		model.OnChangeGas += UpdateView;
		model.OnChangeRefillTime += UpdateView;
		model.OnNotEnoughGas += OnNotEnoughGas;
		
		maxValLabel.text = "/" + model.MaxGas;
		
		// Seven steps make the slider snap to seven discrete positions.
		bar.numberOfSteps = 7;
		
		UpdateView();
	}

	void OnDestroy()
	{
		if (button != null)
		{
			button.onClick -= ShowGasDescription;
		}
		if (model != null)
		{
			model.OnChangeGas -= UpdateView;
			model.OnChangeRefillTime -= UpdateView;
			model.OnNotEnoughGas -= OnNotEnoughGas;
		}
	}
	
	private void UpdateView()
	{
		// Fill ratio, e.g. 2 of 7 gives about 0.29, which falls under 0.3 and picks the low
		// colour.
		float barPercentage = (float)model.CurrentGasAmount.val / (float)model.MaxGas.val;
		bar.sliderValue = barPercentage;
		
		label.text = "" + model.CurrentGasAmount;
	
		if (barPercentage > 0.3f)
		{
			// Stops any blinking left over from an empty tank.
			iTween.Stop(gameObject);
			label.color = okColor;
		}
		// gas less than 30%, but not empty
		else if (barPercentage > 0)
		{
			iTween.Stop(gameObject);
			label.color = lowColor;
		}
		// gas is empty
		else
		{
			// if not animating colors (not animated yet)
			if (iTween.Count(gameObject) == 0)
			{
				// Starts the blink only once; a ping-pong tween moves alpha from 1 to 0 over 0.25
				// s, calling SetGasLabelAplha by name on each update.
				label.color = emptyColor;
				Hashtable hash = new Hashtable();
				hash.Add("looptype", iTween.LoopType.pingPong);
		        hash.Add("time", 0.25f); 
		        hash.Add("from", 1.0f);
		        hash.Add("to", 0.0f);
		        hash.Add("onupdate", "SetGasLabelAplha");
		        iTween.ValueTo(gameObject, hash);
			}
		}

		if (buyPopUp != null)
		{

			// A popup that is still open switches to OK with zero timers once the tank is full;
			// otherwise it shows timers and the refill cost.
			if (model.CurrentGasAmount >= model.MaxGas)
			{
                buyPopUp.SetTime(TimeSpan.Zero, TimeSpan.Zero, model.CurrentGasAmount.val, model.MaxGas.val);
				buyPopUp.SetButtonText(UIHelper.GetLocal("UI_LABEL_OK"));
			}
			else
			{
				buyPopUp.SetTime(model.TimeToNextRefill, model.TimeToFullTank, model.CurrentGasAmount.val, model.MaxGas.val);
				buyPopUp.SetButtonText(UIHelper.GetLocal("UI_GAS_REFILL_BUTTON") + " $real " + model.GetRefillCost());
			}
			
		}
	}
	
	private void SetGasLabelAplha(float a)
	{
		label.alpha = a;
	}
	
	void OnNotEnoughGas()
	{
        // Buying from this popup calls OnBuyFuel, which refills the tank.
        buyPopUp = PopupScreenFactory.ShowGasInfo(model.TimeToNextRefill, model.TimeToFullTank, model.CurrentGasAmount.val, model.MaxGas.val, UIHelper.GetLocal("UI_GAS_REFILL_BUTTON") + " $real " + model.GetRefillCost(), OnBuyFuel);

	}

	private void OnBuyFuel()
	{
		model.RefillTank();
	}

	private void ShowGasDescription(GameObject go)
	{
		if (model.CurrentGasAmount >= model.MaxGas)
		{
			// Closing calls OnCloseWindow, which clears buyPopUp so UpdateView stops refreshing
			// it.
			buyPopUp = PopupScreenFactory.ShowGasInfo(TimeSpan.Zero, TimeSpan.Zero, model.CurrentGasAmount.val, model.MaxGas.val, "UI_LABEL_OK", OnCloseWindow);
		}
		else
		{
			OnNotEnoughGas();
		}
	}

	private string MessageCaption{
		get{
			return "Нехватка";
		}
	}

	private string PopUpInfo
	{
		get
		{
			// The message depends on the amount: empty, partial or full. Both formats get amount,
			// max, then the minutes and seconds to the next refill and to a full tank.
			if (model.CurrentGasAmount == 0)
			{
				return string.Format(
					Localization.instance.Get("UI_NO_GAS_MESSAGE"), 
					model.CurrentGasAmount, 
					model.MaxGas, 
					model.TimeToNextRefill.Minutes, 
					model.TimeToNextRefill.Seconds, 
					model.TimeToFullTank.Minutes, 
					model.TimeToFullTank.Seconds);
			}
			else if (model.CurrentGasAmount < model.MaxGas)
			{
				return string.Format(
					Localization.instance.Get("UI_GAS_MESSAGE"), 
					model.CurrentGasAmount, 
					model.MaxGas, 
					model.TimeToNextRefill.Minutes, 
					model.TimeToNextRefill.Seconds, 
					model.TimeToFullTank.Minutes, 
					model.TimeToFullTank.Seconds);
			}
			else
			{
				return Localization.instance.Get("UI_GAS_FULL_MESSAGE");
			}
		}
	}

	void OnCloseWindow()
	{
		buyPopUp = null;
	}
}
