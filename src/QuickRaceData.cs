/// <summary>
/// Money prizes by finishing place on one track.
/// </summary>
public class QuickRaceData
{
	public string sceneName;
	public int prizeFirst;
	public int prizeSecond;
	public int prizeThird;
	public int prizeOther;
}
