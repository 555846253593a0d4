/// <summary>
/// Per car class: required level, race reward multipliers, nitro limits and laps added to a race.
/// </summary>
public class CarClassData
{
	public S.CarClass carClass;
	public int requireLevel;
	public float raceRewardMoneyMP;
	public float raceRewardXPMP;
	public int maxNitroPerRace;
	public float nitroActiveTime;
	public float nitroCooldown;
	public int laps;
}
