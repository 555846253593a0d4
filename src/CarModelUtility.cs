using System.Linq;

public static class CarModelUtility
{
	public static S.CarClass GetCarClassByModel(S.CarModel model)
	{
		return GameSettings.instance.GetBaseCarParams(model).carClass;
	}

	/// <summary>
	/// The first car of the class in the settings.
	/// </summary>
	public static S.CarModel GetDefaultCarModel(this S.CarClass carClass)
	{
		return GameSettings.instance.GetCarsByClass(carClass).First();
	}
}
