/// <summary>
/// The campaign cup of one car class.
/// </summary>
public class CampaignCups
{
	public S.CarClass carClass;
	public string name;
	public string description;
	public int lockStars;
}
