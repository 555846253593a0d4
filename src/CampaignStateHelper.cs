/*
 * Reads and writes per-race campaign progress kept in the user profile's campaign list, and caches
 * each race's state by id. Callers take a state from GetRaceState, change it, and pass it back to
 * SetRaceState. SetRaceState writes it into the profile only once it carries progress.
 */
using System.Collections.Generic;
using System.Linq;
using Declarations;
using UnityEngine;

public static class CampaignStateHelper
{
	/// <summary>
	/// Keyed by race id. Entries are the same objects handed to callers, so a change to a returned
	/// state shows in later GetRaceState calls even before it is saved.
	/// </summary>
	private static Dictionary<int, S.CampaignRaceState> _states = new Dictionary<int, S.CampaignRaceState>();

	public static int Stars
	{
		get
		{
			int stars = 0;
			foreach (S.CampaignRaceState campaign in Global.UserProfile.campaign)
			{
				stars += campaign.stars;
			}
			return stars;
		}
	}

	public static int GetRaceStarsByPosition(CampaignData campaignData, int playerPosition)
	{
		int placesBehindFirst = playerPosition - 1;
		// Example: position 1 gives 3 stars, position 2 gives 2, position 3 gives 1, and position
		// 4 or worse gives 0.
		return Mathf.Clamp(3 - placesBehindFirst, 0, 3);
	}

	public static void SetRaceStars(CampaignData campaignData, int stars)
	{
		S.CampaignRaceState raceState = GetRaceState(campaignData);
		// Keeps the better of the old and new counts, so a worse finish never lowers the stored
		// stars.
		raceState.stars = Mathf.Max(stars, raceState.stars);
		SetRaceState(campaignData, raceState);
	}

	public static S.CampaignRaceState GetRaceState(CampaignData campaignData)
	{
		if (_states.ContainsKey(campaignData.id))
		{
			return _states[campaignData.id];
		}
		S.CampaignRaceState campaignRaceState = Global.UserProfile.campaign.Where((S.CampaignRaceState state) => state.id == campaignData.id).FirstOrDefault();
		S.CampaignRaceState raceState = campaignRaceState ?? GetDefaultState(campaignData);
		_states[campaignData.id] = raceState;
		return raceState;
	}

	public static void SetRaceState(CampaignData campaignData, S.CampaignRaceState newState)
	{
		// A state that is still new and has zero stars is not stored, so untouched races stay out
		// of the profile.
		if (!newState.isNew || newState.stars != 0)
		{
			S.CampaignRaceState campaignRaceState = Global.UserProfile.campaign.Where((S.CampaignRaceState state) => state.id == campaignData.id).FirstOrDefault();
			if (campaignRaceState == null)
			{
				Global.UserProfile.campaign.Add(newState);
				return;
			}
			campaignRaceState.isNew = newState.isNew;
			campaignRaceState.stars = newState.stars;
		}
	}

	private static S.CampaignRaceState GetDefaultState(CampaignData campaignData)
	{
		return new S.CampaignRaceState
		{
			isNew = true,
			id = campaignData.id,
			stars = 0
		};
	}
}
