/*
 * Computes a player's race reward: prize money by position, money picked up in the race, tuning,
 * class and first-play bonuses, experience with model and first-play bonuses, and a fuel cost.
 * CalculateRevenue fills a RacingRevenueData in a fixed order because later bonuses read earlier
 * fields, and subclasses override it to adjust the result. Prize and experience values come from
 * the active race and GameSettings, and collected money comes from the live race's car agents.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ProcessBase : IProcessRace
{
    public virtual RacingRevenueData CalculateRevenue(int position, S.Car car)
    {
        RacingRevenueData revenue = new RacingRevenueData();
        revenue.money = GetMoneyPrizeByPosition(position, car);
        revenue.moneyCollected = GetMoneyCollected(car);
        revenue.moneyTuningBonus = GetMoneyTuningBonus(revenue.money, position, car);
        revenue.moneyClassBonus = GetMoneyClassBonus(revenue.money, car);
        // This must run after money and the tuning and class bonuses are set, since the first-play
        // bonus is computed from their sum.
        revenue.moneyFirstPlayBonus = GetMoneyFirstPlayBonus(revenue, position, car);
        revenue.exp = GetExpByPosition(position, car);
        revenue.expByCarModelBonus =  CalculateExpBonus(revenue.exp, position, car);
        revenue.expFirstPlayBonus = CalculateExpFirstPlayBonus(revenue.ExpTotal, position, car);
        revenue.fuelCost = 1;

        return revenue;
    }

    private int GetMoneyFirstPlayBonus(RacingRevenueData revenue, int position, S.Car car)
    {
        if(car.IsFirstPlayBonusActive(position))
        {
            int baseReward = revenue.money + revenue.moneyClassBonus + revenue.moneyTuningBonus;
            // Doubling the integer sum and subtracting it returns the sum itself, so the bonus
            // doubles the reward; money 100, class bonus 20 and tuning bonus 10 give a bonus of
            // 130.
            return Mathf.RoundToInt(baseReward * 2) - baseReward;
        }

        return 0;
    }

    /// <summary>
    /// Calculates bonus xp if player wasfirst time in this race 
    /// </summary>
    /// <returns>The exp first play bonus.</returns>
    /// <param name="baseReward">Base reward.</param>
    /// <param name="position">Position.</param>
    /// <param name="car">Car.</param>
    private int CalculateExpFirstPlayBonus(int baseReward, int position, S.Car car)
    {
        if (car.IsFirstPlayBonusActive(position))
        {
            return Mathf.RoundToInt(baseReward * 2) - baseReward;
        }

        return 0;
    }

    private int GetMoneyPrizeByPosition(int position, S.Car car)
    {
        string currentRaceName = Global.instance.activeRace.sceneName;

        QuickRaceData data = GameSettings.instance.QuickRaceData.Where(data1 => data1.sceneName == currentRaceName).SingleOrDefault();
        int money = 0;

        if (position == 1)
        {
            money = data.prizeFirst;
        }
        else if (position == 2)
        {
            money = data.prizeSecond;
        }
        else if (position == 3)
        {
            money = data.prizeThird;
        }
        else
        {
            // Every position other than 1 to 3, including zero or negative values, gets
            // prizeOther.
            money = data.prizeOther;
        }

        return money;
    }
    
    private int GetExpByPosition(int position, S.Car car)
    {
        RaceData raceData = Global.instance.activeRace;
        int exp = raceData.expOther;

        if (position == 1)
        {
            exp = raceData.expFirst;
        }

        return exp;
    }
    
    private int CalculateExpBonus(int baseReward, int position, S.Car car)
	{
        CarClassData data = GameSettings.instance.GetCarClassData(car.model);
        float mp = data.raceRewardXPMP;
        // Returns only the extra part of the multiplied reward; base 200 with multiplier 1.5 gives
        // 300 minus 200, so 100.
        return Mathf.RoundToInt(baseReward * mp) - baseReward;
	}

    private int GetMoneyTuningBonus(int baseReward, int position, S.Car car)
	{
        int carVisual = GameSettings.instance.GetBaseCarParams(car.model).visual;
        List<CarParams> tuningParams = Global.CarParametersStorage.GetTuningParametersByModel(car.model);
		int carUpgradedStats = 0;

		foreach (CarParams param in tuningParams)
		{
			if (param.GetParameter() == CAR_PARAMETERS.VISUAL)
			{
				carUpgradedStats = (int) param.GetValue();
				break;
			}
		}

        TuningEntityLevelsData[] entityData = GameSettings.instance.GetCarTuningData(car.model);
		int playerUpgradedStats = 0;
		
		foreach (TuningEntityLevelsData data in entityData)
		{
			foreach (S.TuningElementData installedPart in car.installedParts)
			{
				// An entity level counts when its category matches an installed part and its level
				// is one below the part's level, adding that level's visual value.
				if (data.partType == installedPart.category && data.level == (installedPart.level - 1))
				{
					playerUpgradedStats += data.visual;
				}
			}
		}

		// Share of the tuning range reached, clamped to 0..100 and truncated; player stats 60,
		// base visual 20 and range 80 give (60-20)/80, so 50.
		int playerTotalVisual = (int)((Mathf.Clamp01(((float)(playerUpgradedStats - carVisual)) / ((float)(carUpgradedStats))) * 100));
		int[] thresholds = GameplaySettings.visualMoneyPrizeThreshold;
		
		// The first threshold the percentage meets picks the multiplier at the same index, so the
		// array's order decides the bonus; if none matches, an error is logged and the bonus is 0.
		for (int i = 0; i < thresholds.Length; ++i)
		{
			if (playerTotalVisual >= thresholds[i])
			{
				return (int)(GameplaySettings.visualMoneyPrizeAffect[i] * baseReward);
			}
		}
		
		RacingLog.LogError ("Error in visual tuning threshold. Level is " + playerTotalVisual);
		
		return 0;
	}

    private int GetMoneyClassBonus(int baseReward, S.Car car)
    {
        CarClassData data = GameSettings.instance.GetCarClassData(car.model);
        float mp = data.raceRewardMoneyMP;
        // Truncates toward zero; multiplier 1.25 on 150 gives 187.5 minus 150, 37.5, returned as
        // 37.
        return (int)(mp * baseReward - baseReward);
    }

    private int GetMoneyCollected(S.Car car)
    {
        // Outside a running race no agents are searched and collected money is 0; inside one, a
        // car not found among the agents is logged and also gives 0.
        if (Main.instance != null && Main.instance.player != null)
        {
            foreach (WaypointAgent wpAgent in Main.instance.raceController.Cars)
            {
                CarData carData = wpAgent.GetComponent<CarData>();

                if (carData.Car == car)
                {
                    return wpAgent.GetComponent<CarPickupProcess>().GetCollectedMoney();
                }
            }

            RacingLog.LogError("Can't find car in cars when trying to calculate collected money");
        }

        return 0;
    }
}
