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

	/// <summary>
	/// One part is tried on at a time in a place: a body slot holds one part and the car one paint.
	/// </summary>
	public override void InstallDemo()
	{
		foreach (VisualTuningElement visualTuningElement in this.tuningManager.GetVisualParts())
		{
			if (visualTuningElement != this && visualTuningElement.IsDemoInstalled() && this.IsInSamePlace(visualTuningElement))
			{
				visualTuningElement.UninstallDemo();
			}
		}
		base.InstallDemo();
	}

	private bool IsInSamePlace(VisualTuningElement element)
	{
		BodyTuningElement bodyTuningElement = this as BodyTuningElement;
		BodyTuningElement otherBodyTuningElement = element as BodyTuningElement;
		if (bodyTuningElement != null && otherBodyTuningElement != null)
		{
			return bodyTuningElement.bodyType == otherBodyTuningElement.bodyType;
		}
		return this is PaintTuningElement && element is PaintTuningElement;
	}
}
