using System;

/// <summary>
/// A performance part (engine, turbo, brakes...).
/// </summary>
[Serializable]
public class TechTuningElement : SellingTuningElement
{
	public TechTuningElement()
	{
	}
}
