/// <summary>
/// One track: scene, icon, experience prizes, default race time (ms), laps added to a race and whether random races may pick it.
/// </summary>
public class RaceData
{
	public int id;
	public string sceneName;
	public string iconName;
	public bool isNight;
	public int defaultRaceTime;
	public int expFirst;
	public int expOther;
	public int laps;
	public bool isAvailable;
}
