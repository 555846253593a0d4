/// <summary>
/// Extension checks on RacingMode: network covers network, daily, tutorial, route test and both
/// campaign modes, and saving is allowed in every mode except the daily race.
/// </summary>
public static class RacingModeUtils
{
	public static bool IsNetworkMode(this RacingMode mode)
    {
        return mode == RacingMode.NETWORK || mode == RacingMode.DAILY_RACE || 
               mode == RacingMode.TUTORIAL_RACE || mode == RacingMode.ROUTE_TEST || mode.IsCampaign();
    }
    public static bool IsModeAllowSaving(this RacingMode mode)
    {
        return mode != RacingMode.DAILY_RACE;
    }

    public static bool IsCampaign(this RacingMode mode)
    {
        return mode == RacingMode.CAMPAIGN_CLASSIC || mode == RacingMode.CAMPAIGN_KNOCKOUT;
    }
}
