/// <summary>
/// One campaign race: its class, track (icon is the scene name), star lock and car restriction.
/// </summary>
public class CampaignData
{
	public int id;
	public S.CarClass carClass;
	public string name;
	public string icon;
	public int lockStars;
	public CarRestrictionType carRestrictionType;
	public S.CarModel carModelA;
	public S.CarModel carModelB;
}
