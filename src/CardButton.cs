/*
 * Runs one prize card. Clicks made while the card is IDLE go to the assigned manager through
 * ChooseCard, so Manager must be set before any click. SetState applies the CHOOSED or DISCARDED
 * look and scale through iTween value tweens, whose onupdate callbacks are found by method name.
 * Open fades the prize icon in and marks the card OPENED without that restyling.
 */
using UnityEngine;
using System.Collections;

public class CardButton : MonoBehaviour
{
    private const string AWAIT_ICON_NAME = "level_up_chosen_card";
	
	public UISprite prizeSprite;
	public UISprite bg;
	public UILabel label;
	private CardsManagerBase mng;
	private CARD_STATE state;
	
	/// <summary>
	/// The box the prize icon is fitted into: after MakePixelPerfect, the sprite's native scale is
	/// multiplied by the aspect-fit factor from UIHelper.
	/// </summary>
	private readonly Vector2 PRIZE_ICON_BBOX = new Vector2(90f, 90f);
	
	public CardsManagerBase Manager
	{
		set {mng = value;}
	}
	
	public CARD_STATE State
	{
		get {return state;}
	}
	
	public void SetState(CARD_STATE newState)
	{
		// Asking for the current state again is only logged and changes nothing, so the styling in
		// ProcessState runs once per real change.
		if (newState == state)
		{
			RacingLog.LogError("Card already in " + newState + " state");
			return;
		}
		state = newState;
		ProcessState();		
	}
	
	public void SetSprite(string spriteName, Color spriteColor)
	{
        prizeSprite.spriteName = spriteName;
		prizeSprite.color = spriteColor;
		// A discarded card's icon is drawn at half the given colour, alpha included; for example
		// white (1,1,1,1) becomes (0.5,0.5,0.5,0.5).
		if (state == CARD_STATE.DISCARDED)
		{
			prizeSprite.color = prizeSprite.color*0.5f;
		}
		prizeSprite.enabled = true;
		prizeSprite.MakePixelPerfect();
		var transform = prizeSprite.cachedTransform;
		var aspectFitScale = UIHelper.GetScaleAspect(PRIZE_ICON_BBOX, transform);
		transform.localScale = transform.localScale*aspectFitScale;
	}
	
	public void SetText(string txt)
	{
		label.text = txt;
	}
	
	public void Open()
	{
        // Tweens the icon alpha from 0 to 1 over 0.7 s through SetCardAlfa. State is assigned
        // directly, so ProcessState does not run here.
        var ht = new Hashtable();
        ht.Add("time", 0.7f);        
        ht.Add("from", 0.0f);
        ht.Add("to", 1.0f);
        ht.Add("onupdate", "SetCardAlfa");
        iTween.ValueTo(gameObject, ht);
		state = CARD_STATE.OPENED;
	}
	
	private void ProcessState()
	{
		// IDLE and OPENED need no restyling here; only CHOOSED and DISCARDED change the card's
		// look.
		switch(state)
		{
		case CARD_STATE.CHOOSED:
			SetChoosed();
			break;
		case CARD_STATE.DISCARDED:
			SetDiscarded();
			break;
		}
	}
	
	private void SetChoosed()
	{
		bg.color = bg.GetComponent<UIButtonColor>().hover;
		// Turning off the background collider stops the background from taking further clicks.
		bg.collider.enabled = false;
        var ht = new Hashtable();
        ht.Add("time", 0.15f);
        ht.Add("from", 1.0f);
        // Grows the card's parent to 105% in 0.15 s, because SetCardScale scales transform.parent,
        // not the card itself.
        ht.Add("to", 1.05f);
        ht.Add("onupdate", "SetCardScale");
        iTween.ValueTo(gameObject, ht);
	}
	
	private void SetDiscarded()
	{
		bg.color = Color.white;
		bg.collider.enabled = false;
		label.color = label.color*0.5f;
        var ht = new Hashtable();
        ht.Add("time", 0.2f);
        ht.Add("from", 1.0f);
        ht.Add("to", 0.8f);
        ht.Add("onupdate", "SetCardScale");
        iTween.ValueTo(gameObject, ht);
		// Alpha 0 hides the icon. A later SetSprite call colours it again and halves that colour,
		// since the state is then DISCARDED.
		prizeSprite.color = new Color(0, 0, 0, 0);
	}
	
	private void OnClick()
    {
        // Only a card in the default state forwards clicks to the manager.
        if (state == CARD_STATE.IDLE)
        {
			mng.ChooseCard(this);
        }
    }
	
	private void SetCardScale(float val)
	{
		transform.parent.localScale = Vector3.one*val;
	}
    
    private void SetCardAlfa(float val)
    {
        var col = prizeSprite.color;
        col.a = val;
        prizeSprite.color = col;
    }
}
