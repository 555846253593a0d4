/*
 * Shows both money amounts through static setters that write to the most recently constructed
 * instance. It also blinks the add icon with an iTween ping-pong alpha tween. When the complete
 * callback finds the icon back at full alpha, it stops the tween and restarts the blink three
 * seconds later.
 */
using UnityEngine;
using System.Collections;

public class MoneyIndicator : MonoBehaviour 
{
	public static MoneyIndicator instance;
	public UILabel inGame;
	public UILabel real;
	public UISprite addIcon;

	public MoneyIndicator()
	{
		// The static instance is set in the constructor. SetInGame and SetReal ignore calls while
		// it is null.
		instance = this;
	}

	void Start () 
	{
		BlinkIcon();
	}

	void BlinkIcon()
	{
		Hashtable hash = new Hashtable();
		hash.Add("looptype", iTween.LoopType.pingPong);
		// Each pass fades alpha from 1 to 0.4 over 0.2 seconds and back, calling SetAddIconAlpha
		// by name on each update.
		hash.Add("time", 0.2f);
		hash.Add("from", 1f);
		hash.Add("to", 0.4f);
		hash.Add("onupdate", "SetAddIconAlpha");
		hash.Add("oncomletetarget", gameObject);
		hash.Add("oncomplete", "OnIconAlphaComplete");
		iTween.ValueTo(gameObject, hash);
	}

	void SetAddIconAlpha(float val)
	{
		addIcon.color = new Color(addIcon.color.r, addIcon.color.g, addIcon.color.b, val);
	}

	void OnIconAlphaComplete()
	{
		// Only a pass that ends at 0.99 alpha or more pauses the blink.
		if(addIcon.color.a >= 0.99f)
		{
			iTween.Stop (gameObject);
			Invoke("BlinkIcon", 3f);
		}
	}

	public static void SetInGame(int val)
	{
		if(instance != null)
		{
			instance.inGame.text = val.ToString();
		}
	}

	public static void SetReal(int val)
	{
		if(instance != null)
		{
			instance.real.text = val.ToString();
		}
	}
}
