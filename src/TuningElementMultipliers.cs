using System;
using System.Collections.Generic;

/// <summary>
/// The stat multipliers one level of a tuning part gives.
/// </summary>
[Serializable]
public class TuningElementMultipliers
{
	public int level;

	public List<CarParams> parameters;

	public TuningElementMultipliers()
	{
	}
}
