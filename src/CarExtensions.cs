using System;

/// <summary>
/// Writes decal purchases, installs and demos into the car's decal lists.
/// </summary>
public static class CarExtensions
{
	public static void BuyDecal(this S.Car car, DecalTuningElement decal, int level)
	{
		throw new NotImplementedException();
	}

	public static void InstallDecal(this S.Car car, DecalTuningElement decal, int level)
	{
		throw new NotImplementedException();
	}

	public static void DemoDecal(this S.Car car, DecalTuningElement decal, int level)
	{
		throw new NotImplementedException();
	}
}
