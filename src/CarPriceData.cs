/// <summary>
/// Shop price of one car model; a requireLevel of -1 takes the level of the car's class.
/// </summary>
public class CarPriceData
{
	public S.CarModel car;
	public int ingame;
	public int real;
	public int requireLevel;
	public bool isAvailable;
}
