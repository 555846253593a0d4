/// <summary>
/// A tech part a car can fit; timeToExpend is in hours, 0 for parts that do not wear out.
/// </summary>
public class TechTuningElementData
{
	public S.CarModel car;
	public S.TuningCat partType;
	public int timeToExpend;
}
