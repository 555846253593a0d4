/*
 * Turns the finished race's results into the player's reward: finds the player's position, asks
 * the processor for the current mode for money and experience, applies them, updates campaign
 * stars and saves. It runs on the race controller's completion event, or, when no Main instance
 * exists, from the F8 debug key with generated results. Server reporting and statistics are
 * skipped in debug runs and during the tutorial.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using S;
using UnityEngine;

/// <summary>
/// Processes race results in the end of the match. Determines what reward will player receive.
/// </summary>
public class RaceResultsProcessor : MonoBehaviour
{
	void Start ()
	{
		if (Main.instance != null)
		{
			Main.instance.raceController.OnRaceComplete += DoProcessResults;
		}
		else
		{
			Global.DebugInput.Subscribe(KeyCode.F8, DebugProcess);
		}
    }

	void OnDestroy()
	{
		if (Main.instance != null)
		{
			Main.instance.raceController.OnRaceComplete -= DoProcessResults;
		}
		else if (Global.DebugInput != null)
		{
			Global.DebugInput.Unsubscribe(KeyCode.F8, DebugProcess);
		}

	}

	/// <summary>
    /// Compares player's race data by keys, as player is comparable class.
    /// </summary>
    /// <param name='a'>
    /// First player.
    /// </param>
    /// <param name='b'>
    /// Second player.
    /// </param>
    int CompareResults(RaceResult a, RaceResult b)
    {
        return a.time.CompareTo(b.time);
    }
    
    private IProcessRace currentProcessor
    {
        get
        {
            // A new processor is built from the current mode on every access.
            return ProcessResults.GetProcessor(Global.instance.mode);
        }
    }

	public RacingRevenueData CalculateRevenue(int position, S.Car car)
	{		
		return currentProcessor.CalculateRevenue(position, car);
	}

    int debugCount = 0;
	bool isDebugMode = false;

    void DebugProcess()
    {
		isDebugMode = true;
        Global.instance.lastResults.Clear();
        
        debugCount++;
        
        RacingLog.Log("----------Debug race result (" + debugCount + ")----------");
        
        // One fake result per client slot; only the first uses the owner's uid, and all use the
        // menu car's view id, so the player's lookup finds that car.
        for (int i = 0; i < MatchMaking.MaxClients; i++)
        {
            var testResult = new RaceResult();
            testResult.lap = 1;
            testResult.lapTime = UnityEngine.Random.Range(50.0f, 100.0f);
            testResult.name = "Test";
            testResult.time = testResult.lapTime;
            testResult.userId = i == 0 ? Global.SocialNetwork.Owner.uid : "test";
            testResult.viewId = MainMenuManager.menuManagerInstance.car.GetComponent<PhotonView>().viewID;
            Global.instance.lastResults.Add(testResult);
        }

        MainMenuManager.menuManagerInstance.car.GetComponent<CarDurabilityModel>().DamageCar();
        // isDebugMode is set around this call so DoProcessResults returns before sending anything
        // to the server.
        DoProcessResults();
		isDebugMode = false;
        
        Global.instance.lastResults.Clear();
        
        RacingLog.Log("-----------------------------------------------------------");
    }

    private void DoProcessResults()
    {         
		List<RaceResult> results = Global.instance.lastResults;

        RaceResult playerResult = new RaceResult();

        int totalLaps = 0;

        // totalLaps becomes the highest lap reached in any result, 0 if there are none.
        for (int i = 0; i < results.Count; i++)
        {
            var item = results[i];

            if (item.lap > totalLaps)
            {
                totalLaps = item.lap;
            }
        }

        // The player's furthest result; a player short of the final lap ranks behind all finishers.
        var playerResultCollection = results.Where(res => res.userId == Global.SocialNetwork.Owner.uid).OrderByDescending(res => res.lap);

        if (playerResultCollection.Count() > 0)
        {
            // With no result for the owner, playerResult stays a fresh RaceResult.
            playerResult = playerResultCollection.ElementAt(0);
        }

        var ordered = results.Where(res => res.lap == totalLaps).OrderBy(res => res.time);

        float specificPlayerLapTime = 0;

        var orderedLaps = results.Where(res => res.userId == Global.SocialNetwork.Owner.uid).OrderBy(res => res.lapTime).Select(res => res.lapTime);

        if (orderedLaps.Count() > 0)
        {
            // The owner's best single lap, 0 if none; this is what is sent as the track record.
            specificPlayerLapTime = orderedLaps.ElementAt(0);
        }

        // Counts final-lap finishers faster than the player, plus one; finishers at 60, 65, 70 and
        // 80 seconds with the player at 70 give position 3. The player's own entry never counts,
        // since its time is not below itself.
        int playerPosition = ordered.Count(r => r.time < playerResult.time || playerResult.lap < totalLaps) + 1;

        RacingLog.Log("playerPosition = " + playerPosition + " allResults.Count = " + ordered.Count());

        float time = playerResult.time;
        PhotonView playerView = PhotonView.Find(playerResult.viewId);
        CarData playerData = playerView.GetComponent<CarData>();
        RacingRevenueData reward = currentProcessor.CalculateRevenue(playerPosition, playerData.Car);

        // Money and experience totals are applied locally before any save or server call.
        Global.MoneySystem.AddIngame(reward.MoneyTotal);
        Global.instance.expModel.Exp += reward.ExpTotal;

        //remove xp boost
        if (reward.moneyFirstPlayBonus > 0)
        {
            // The car's bonus flag is cleared whenever a money first-play bonus was paid.
            playerData.Car.isXpBonusActive = false;
        }

        //calculate stars
        if (RacingModeUtils.IsCampaign(Global.instance.mode) && Global.instance.campaignData != null)
        {
            int starsEarned = CampaignStateHelper.GetRaceStarsByPosition(Global.instance.campaignData, playerPosition);
            CampaignStateHelper.SetRaceStars(Global.instance.campaignData, starsEarned);
        }

        playerData.Save();  // Save car data after modifing it
		Global.Server.Save();

		// Saving happens before this check, so debug and tutorial races still keep their rewards
		// locally.
		if (isDebugMode || Global.TutorialManager.IsTutorialActive())
		{
			return;
		}

        SendExpToServer(reward.ExpTotal);
		SendTrackRecordToServer(specificPlayerLapTime, Global.instance.activeRace.sceneName);

		GameStatistics.RaceFinished(playerPosition, time, reward.MoneyTotal, reward.ExpTotal, reward.moneyCollected);
    }

	private void SendTrackRecordToServer(float time, string trackName)
    {
		SetTrackRecord args = new SetTrackRecord();
		args.time = time;
		args.trackName = trackName;

        Global.Server.GenericRequest<SetTrackRecord, EmptyResponse>("settrackrecord", args, x =>
        {
            RacingLog.Log("record sent to server");
        });
    }

    private void SendExpToServer(int exp)
    {
		var args = new SetExpInSeason();
		args.season = Global.SeasonsModel.CurrentSeasonNumber;
		args.exp = exp;

		Global.Server.GenericRequest<SetExpInSeason, EmptyResponse>("addexpinseason", args, x =>
		{
			RacingLog.Log("exp sent to server");
		});
    }
}
