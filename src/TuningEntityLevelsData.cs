/// <summary>
/// One level (from 0) of a part of a car: stat bonuses, prices, delivery minutes and XP.
/// </summary>
public class TuningEntityLevelsData
{
	public S.CarModel car;
	public S.TuningCat partType;
	public int level;
	public float speed;
	public float acceleration;
	public float handling;
	public int visual;
	public float durabilityBonus;
	public float frontSidewaysStiffness;
	public float backSidewaysStiffness;
	public int priceIngame;
	public int priceReal;
	public int timeToDeliver;
	public int xpIncome;
	public bool isAvailable;
}
