/// <summary>
/// Base stats, class and durability of one car model.
/// </summary>
public class CarParamsBase
{
	public S.CarModel car;
	public S.CarClass carClass;
	public float speed;
	public float acceleration;
	public float handling;
	public int visual;
	public float durabilityBonus;
	public float frontSidewaysStiffness;
	public float backSidewaysStiffness;
	public float maxDurability;
	public float repairCostCoeff;
	public float repairTimeCoeff;
	public float instantRepairCostCoeff;
	public string carTexture;
}
