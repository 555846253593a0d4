using System;

/// <summary>
/// Base of the parts that change the car's look: body parts, decals and paint.
/// </summary>
[Serializable]
public class VisualTuningElement : SellingTuningElement
{
	public VisualTuningElement()
	{
	}
}
