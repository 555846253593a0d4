using System;
using System.Collections.Generic;

/// <summary>
/// Writes decal purchases, installs and demos into the car's decal lists.
/// </summary>
public static class CarExtensions
{
	public static void BuyDecal(this S.Car car, DecalTuningElement decal, int level)
	{
		CarExtensions.SetDecalLevel(car.ownedDecals, decal, level);
	}

	public static void InstallDecal(this S.Car car, DecalTuningElement decal, int level)
	{
		CarExtensions.SetDecalLevel(car.installedDecals, decal, level);
	}

	/// <summary>
	/// A place holds one decal: trying one on takes the demo of any other decal there off.
	/// </summary>
	public static void DemoDecal(this S.Car car, DecalTuningElement decal, int level)
	{
		car.demoDecals.RemoveAll((S.DecalElementData el) => el.decalData.placement == decal.place && el.tuningData.category != decal.GetPartType());
		CarExtensions.SetDecalLevel(car.demoDecals, decal, level);
	}

	/// <summary>
	/// Entries are found by part type and the decal's place, as DecalTuningElement looks them up;
	/// level 0 removes the entry. The decal's texture, offset and scale are stored with it.
	/// </summary>
	private static void SetDecalLevel(List<S.DecalElementData> list, DecalTuningElement decal, int level)
	{
		S.DecalElementData decalElementData = list.Find((S.DecalElementData el) => el.tuningData.category == decal.GetPartType() && el.decalData.placement == decal.place);
		if (level <= 0)
		{
			list.Remove(decalElementData);
			return;
		}
		if (decalElementData == null)
		{
			decalElementData = new S.DecalElementData();
			decalElementData.tuningData = new S.TuningElementData();
			decalElementData.tuningData.category = decal.GetPartType();
			list.Add(decalElementData);
		}
		decalElementData.tuningData.level = level;
		decalElementData.decalData = decal.GetDecalData().ToServerDecalData();
		decalElementData.decalData.placement = decal.place;
	}
}
