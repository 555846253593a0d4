/// <summary>
/// A decal a car can carry at one placement.
/// </summary>
public class DecalTuningElementData
{
	public S.CarModel car;
	public S.TuningCat partType;
	public S.DecalType place;
	public uint color;
	public float riseInPriceCoeff;
}
