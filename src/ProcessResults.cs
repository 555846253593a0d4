/*
 * Maps a racing mode to a new reward processor on each call: both campaign modes, the daily race,
 * or ProcessBase for any other mode.
 */
using UnityEngine;


public static class ProcessResults
{
    public static IProcessRace GetProcessor(RacingMode racingMode)
    {
        switch (racingMode)
        {
            case RacingMode.CAMPAIGN_CLASSIC:
            case RacingMode.CAMPAIGN_KNOCKOUT:
                return new ProcessCampaignRace();
            case RacingMode.DAILY_RACE:
                return new ProcessDailyRace();
            default:
                return new ProcessBase();
        }
    }
}
