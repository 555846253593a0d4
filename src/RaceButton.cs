/*
 * Track vote button showing a race's name, icon and vote count; clicking passes its race to
 * OnPressButton, hovering tweens a flare's scale, and Checked swaps the idle and voted sprites.
 */
using System;
using System.Collections;
using UnityEngine;

public class RaceButton : MonoBehaviour
{
	#region UI
	
	public System.Action<RaceData> OnPressButton;

	public UISprite icon;
	public UICheckbox checkbox;
    public UILocalize trackName;
	public UILocalize votes;

	public UISprite idleState;
	public UISprite votedState;

	public GameObject flare;

	#endregion

	private int votesCurrent;
	private int votesTotal;

	private RaceData raceData;
	
	public RaceData RaceData
	{
		get
		{
			return raceData;
		}
		set
		{
			raceData = value;
			// The track name is a localization key built from the scene name, so each scene needs
			// a matching UI_LABEL_TRACK_ entry.
			trackName.key = "UI_LABEL_TRACK_" + raceData.sceneName;
			icon.spriteName = raceData.iconName;
			icon.color = Color.white;
		}
	}

	public int VotesCurrent
	{
		get
		{
			return votesCurrent;
		}
		set
		{
			votesCurrent = value;
			// The formatted text is stored as the key and then localized. The vote denominator is
			// MatchMaking.MaxClients.
			votes.key = string.Format(Localization.instance.Get("UI_LABEL_VOTES"), votesCurrent, MatchMaking.MaxClients);
			votes.Localize();
		}
	}

	public int VotesTotal
	{
		get
		{
			return votesTotal;
		}
		set
		{
			votesTotal = value;
			votes.key = string.Format(Localization.instance.Get("UI_LABEL_VOTES"), votesCurrent, MatchMaking.MaxClients);
			votes.Localize();
		}
	}

	public bool Checked
	{
		get
		{
			return votedState.enabled;
		}
		// Both sprites are set to opposite states, and the getter reads only the voted sprite.
		set
		{
			idleState.enabled = !value;
			votedState.enabled = value;
		}
	}

	void OnHover(bool state)
	{
		Hashtable iTweenParams = new Hashtable();
		iTweenParams.Add("time", 0.2f);
		// iTween calls SetFlareScale by name on this object with each tweened value, growing the
		// flare from 0 to 1 over 0.2 seconds on hover and shrinking it back on leave.
		iTweenParams.Add("onUpdate", "SetFlareScale");
		
		if (state)
		{
			iTweenParams.Add("from", 0.0f);
			iTweenParams.Add("to", 1.0f);
		}
		else
		{
			iTweenParams.Add("from", 1.0f);
			iTweenParams.Add("to", 0.0f);
		}
		
		iTween.ValueTo(gameObject, iTweenParams);
	}

	void OnClick()
	{
		ActionsUtil.TryCall(OnPressButton, raceData);
	}

	private void SetFlareScale(float val)
	{
		flare.transform.localScale = Vector3.one * val;
	}
}
