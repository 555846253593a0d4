/*
 * Fills the race results screen from Global.instance.lastResults. Entries for the final lap count
 * as finishes and are sorted by total time. The first three fill prefab panels made under
 * finishPhotoLocs; later places are appended as rows to the column labels. UpdateView can be
 * called again as racers finish, and lastProcessedResult limits each pass to new entries. Money
 * and XP come from raceResultsProcessor for the car found by its Photon view id. Campaign races
 * show stars for the local player's place.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class ResultsScreen : MonoBehaviour
{
	public Transform[] finishPhotoLocs;
	public UnityEngine.UI.Text posLabel;
	public UnityEngine.UI.Text timesLabel;
	public UnityEngine.UI.Text namesLabel;
	public UnityEngine.UI.Text moneyLabel;
	public UnityEngine.UI.Text xpLabel;
    public UnityEngine.UI.Button okButton;
	public GameObject topRacerInfoPrefab;
	public RaceResultsProcessor raceResultsProcessor;
		
	public GameObject starsGroup;
	public GameObject[] stars;
	public GameObject caption;
	
	/// <summary>
	/// Index of the next sorted finisher to show, so rows already added are not added twice.
	/// </summary>
	private int lastProcessedResult = 0;
	/// <summary>
	/// Panels are added for places 1 to 3 in order, so while every location exists, index pos-1
	/// holds place pos.
	/// </summary>
	private List<TopRacerInfo> topRacersList = new List<TopRacerInfo>();

    private void Awake()
    {
		// Starts with the caption shown and the stars hidden; a campaign result swaps them.
		caption.SetActive(true);
		starsGroup.SetActive(false);
		posLabel.text = string.Empty;
        timesLabel.text = string.Empty;
        namesLabel.text = string.Empty;
        moneyLabel.text = string.Empty;
        xpLabel.text = string.Empty;
		
		CreateTopRacerInfo();
    }
    
    public void Show()
    {
		Main.instance.okCancelPopupWindow.gameObject.SetActive(false);
        gameObject.SetActive(true);
		UpdateView();
    }
	
	public void ShowDelayed()
	{
		// Delays Show by 0.1 s through Invoke, which finds the method by name.
		Invoke("Show", 0.1f);
	}
	
	private void CreateTopRacerInfo()
	{
		for (var i = 1; i <= 3; i++)
		{
			CreateTopRacerInfo(i);
		}
	}
    
    public void UpdateView()
    {
		var totalLapsCount = Main.instance.raceController.TotalLaps;
        // Only entries for the last lap count as finishes, with the fastest total time first.
        var overTrackRes =
                from res in Global.instance.lastResults
                where res.lap == totalLapsCount
                orderby res.time
                select res;
		var results = overTrackRes.ToList();
		
		if (results.Count > 0)
		{
			// Resumes at lastProcessedResult, so places shown in an earlier call are skipped.
			for (var i = lastProcessedResult; i < results.Count; ++i)
			{
				if (i < 3)
				{
					RacingLog.Log("UpdateView: process " + i);
					float bestLap = 0.0f;
					// Best lap is this racer's smallest lapTime over all recorded laps; with none
					// it stays 0.
					var lapsTimes =
						from res in Global.instance.lastResults
						where res.viewId == results[i].viewId
						orderby res.lapTime
						select res.lapTime;
					
					if (lapsTimes.Count() > 0)
					{
						bestLap = lapsTimes.ElementAt(0);
					}
					// The winner shows total time and the others show the gap to the winner; for
					// example 95.2 s against 90.0 s formats a gap of 5.2 s.
					var currTime = (i > 0) ? 
						results[i].time - results[0].time :
						results[0].time;
					
					UpdateTopRacerInfo(results[i], i+1, RacingUtils.FormatTime(currTime), RacingUtils.FormatTime(bestLap));
				}
				else
				{
					// Places 4 and lower become text rows, with the gap prefixed by +.
					var pos = i + 1;
					var res = results[i];
					var dist = res.time - results[0].time;
					var time = string.Format("+{0}", RacingUtils.FormatTime(dist));
					ShowResult(pos, time, res.name, GetMoneyText(pos, res.userId, res.viewId), GetXPText(pos, res.userId, res.viewId));					
				}
				lastProcessedResult = i + 1;				
				// Called for every finisher, but stars change only when that finisher is the local
				// player's car.
				UpdateCampaignStarsView(results[i].viewId, i);
			}
		}
    }
	
	private void UpdateCampaignStarsView(int resultViewId, int playerPos)
	{
		// Outside campaign mode, or without campaign data, the caption stays up and no stars show.
		if (RacingModeUtils.IsCampaign(Global.instance.mode))
		{
			if (Global.instance.campaignData != null)
			{
				caption.SetActive(false);
				starsGroup.SetActive(true);
				var car = PhotonView.Find(resultViewId);
				// A racer who has left the room has no view any more, and no stars to show.
				if (car != null && GameObjectUtils.IsPlayerMine(car.gameObject))
				{
					// playerPos is zero-based, but stars are looked up by one-based place. The
					// first starsAmount star objects are then shown.
					var pos = playerPos + 1;
					var starsAmount = CampaignStateHelper.GetRaceStarsByPosition(Global.instance.campaignData, pos);
					RacingLog.Log("starsAmount: " + starsAmount);
					for (int i = 0; i < stars.Length; i++ )
					{
						stars[i].SetActive(i < starsAmount);
					}
				}
			}
		}
	}
	
	private void CreateTopRacerInfo(int pos)
	{
		var position = pos - 1;
		// pos is one-based; for example pos 3 needs at least three photo locations.
		if (position < 0 || position >= finishPhotoLocs.Length)
		{
			RacingLog.LogError("Bad position " + pos + " for top rider");
			return;
		}
		var topRacerGO = Instantiate(topRacerInfoPrefab) as GameObject;
		var transform = topRacerGO.transform;
		transform.SetParent(finishPhotoLocs[position], false);
		transform.localPosition = new Vector3(0, 0, -1);
		transform.localScale = Vector3.one;
		transform.localRotation = Quaternion.identity;
		topRacersList.Add(topRacerGO.GetComponent<TopRacerInfo>());
		topRacerGO.GetComponent<TopRacerInfo>().SetPos(pos);
	}
	
	private void UpdateTopRacerInfo(RaceResult result, int pos, string time, string bestLap)
	{
		var carView = PhotonView.Find(result.viewId);
		if (carView == null)
		{
			RacingLog.LogError("Can't find car with viewId " + result.viewId);
			return;
		}
		var car = carView.gameObject;
		// pos is 1 to 3 here, so pos-1 picks the panel made for that place.
		var topRacerWnd = topRacersList[pos-1];						
		SetTopRacerInfo(car, topRacerWnd, pos, time, result.name, result.userId, bestLap);
	}
	
	private void SetTopRacerPhoto(GameObject car, TopRacerInfo wnd, int pos)
	{
		wnd.SetSimpleCup(pos);
	}
	
	private void SetTopRacerInfo(GameObject car, TopRacerInfo wnd, int pos, string time, string name, string userId, string bestLap)
	{
		SetTopRacerPhoto(car, wnd, pos);
		
		var carData = car.GetComponent<CarData>();
		var revenue = raceResultsProcessor.CalculateRevenue(pos, carData.Car);
		
		wnd.SetCarModel("UI_CAR_MODEL_" + car.GetComponent<CarData>().Car.model);
		// The prize shown is the base money plus the first-play, tuning and class bonuses;
		// collected money is passed separately.
		wnd.SetMoneyPrize(revenue.money+revenue.moneyFirstPlayBonus+revenue.moneyTuningBonus+revenue.moneyClassBonus, revenue.moneyCollected, GetBonusInfo(userId, revenue));
		wnd.SetXP(revenue.ExpTotal, GetBonusInfo(userId, revenue));
		wnd.SetTime(pos, time);
		wnd.SetPos(pos);
		wnd.SetName(name);
		wnd.SetBestLap(pos, bestLap);		
	}
	
	private void ShowResult(int pos, string time, string name, string money, string xp)
	{
		// Each call adds one line to every column, which keeps the rows aligned.
		posLabel.text += string.Format("{0}.\n", pos);
        timesLabel.text += string.Format("{0}\n", time);
        namesLabel.text += string.Format("{0}\n", name);
        moneyLabel.text += string.Format("{0}\n", money);
		xpLabel.text += string.Format("{0}\n", xp);
	}
	
	private string GetMoneyText(int pos, string userId, int viewId)
	{
		var car = PhotonView.Find(viewId);
		if (car == null)
		{
			// The racer has left the room; without the car there is no prize to show.
			return "- ";
		}
		var carData = car.GetComponent<CarData>();
		var revenue = raceResultsProcessor.CalculateRevenue(pos, carData.Car);
		
		// Same four-part sum as the top panels; for example 100 + 0 + 20 + 0 shows 120$.
		var sum = revenue.money + revenue.moneyFirstPlayBonus + revenue.moneyTuningBonus + revenue.moneyClassBonus;
		var moneyText = string.Empty;
		if (sum > 0)
		{
			moneyText = sum + "$";
			// Money collected during the race is added only on the social network owner's own row.
			if (userId == Global.SocialNetwork.Owner.uid && revenue.moneyCollected > 0)
			{
				moneyText += " + " + revenue.moneyCollected;
			}
		} 
		else
		{
			// With no prize, the owner's row shows only the collected money, even when that is 0;
			// other rows show a dash.
			moneyText = "- ";
			if (userId == Global.SocialNetwork.Owner.uid)
			{
				moneyText = " + " + revenue.moneyCollected;
			}
		}
		return moneyText;
	}
	
	private string GetXPText(int pos, string userId, int viewId)
	{
		var car = PhotonView.Find(viewId);
		if (car == null)
		{
			return "-";
		}
		var carData = car.GetComponent<CarData>();
		var revenue = raceResultsProcessor.CalculateRevenue(pos, carData.Car);
		
		var sum = revenue.ExpTotal;
		
		var xpText = string.Empty;
		if (sum > 0)
		{
			xpText = sum.ToString();
		} 
		else
		{
			xpText = "-";
		}
		return xpText;
	}

    private string GetBonusInfo(string userId, RacingRevenueData revenue)
    {
        // A first-play bonus is labelled x2, since {0:F0} formats 2.0 as 2; otherwise there is no
        // label.
        if (revenue.moneyFirstPlayBonus > 0)
		{
			return "x" + string.Format("{0:F0}", 2.0f);
		}
		return string.Empty;
    }
	
	// Use this for initialization
	void Start ()
    {
		// Hides the screen until Show is called; Awake has already built the panels.
		gameObject.SetActive(false);
        okButton.onClick.AddListener(ExitToMenu);
	}
    
    void ExitToMenu()
    {
        Global.LevelLoader.LoadMenu();
    }
    
	void OnDestroy ()
	{
		okButton.onClick.RemoveAllListeners();
	}
	
	private bool IsBonusActive(int pos, string userId)
	{
		return Global.SocialNetwork.Owner.uid == userId && pos <= 1 && Global.Server.GetActiveCar().isXpBonusActive;
	}
}
