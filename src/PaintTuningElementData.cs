/// <summary>
/// A paint a car can wear: main, reflection and specular colors.
/// </summary>
public class PaintTuningElementData
{
	public S.CarModel car;
	public S.TuningCat partType;
	public uint mainColor;
	public uint reflColor;
	public uint specColor;
	public float specPower;
	public float glossPower;
	public bool isLowReflect;
	public float riseInPriceCoeff;
}
