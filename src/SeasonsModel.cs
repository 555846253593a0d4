/*
 * Splits server time into fixed 14-day seasons counted from a set first start, giving the season
 * number, the elapsed fraction and the time left.
 */
using UnityEngine;
using System;

/// <summary>
/// Seasons controller.
/// </summary>
public class SeasonsModel : MonoBehaviour
{
    private const int DAYS_IN_SEASON = 14;

    private float seasonCompleteCoeff;
    private TimeSpan timeRemainToSeasonEnd;
    private int seasonNumber;
    
    private readonly DateTime FIRST_SEASON_DATE = new DateTime(2014, 1, 1, 19, 0, 0, DateTimeKind.Utc);
    private readonly TimeSpan SEASON_LENGTH = new TimeSpan(DAYS_IN_SEASON, 0, 0, 0);

    /// <summary>
    /// Both properties recompute on read; CurrentSeasonNumber returns the last result, which Unity
    /// also refreshes every frame through Update.
    /// </summary>
    public float SeasonCompleteCoeff {get 
        {
            Update();
            return seasonCompleteCoeff;
        }  
    }
    public TimeSpan TimeRemainToSeasonEnd {get 
        {
            Update();
            return timeRemainToSeasonEnd;
        }
    }
    public int CurrentSeasonNumber { get { return seasonNumber; } }

    void Update()
    {
        TimeSpan timeFromFirstSeason = Global.Server.ServerTime - FIRST_SEASON_DATE;
        // Truncation picks the season: 30 days in gives season 2, spanning days 28 to 42, so the
        // coefficient is 2/14, about 0.14, with 12 days left.
        seasonNumber = (int)(timeFromFirstSeason.TotalDays / DAYS_IN_SEASON);

        DateTime seasonBegin = FIRST_SEASON_DATE + new TimeSpan(DAYS_IN_SEASON * seasonNumber, 0, 0, 0);
        DateTime seasonEnd = seasonBegin + new TimeSpan(DAYS_IN_SEASON, 0, 0, 0);

        TimeSpan seasonElapsedTime = Global.Server.ServerTime - seasonBegin;
        timeRemainToSeasonEnd = seasonEnd - Global.Server.ServerTime;
        seasonCompleteCoeff = (float)(seasonElapsedTime.TotalSeconds / SEASON_LENGTH.TotalSeconds);
    }
}
