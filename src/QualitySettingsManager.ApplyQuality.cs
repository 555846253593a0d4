using UnityEngine;

public partial class QualitySettingsManager
{
	/// <summary>
	/// Applies the quality level of the profile to the engine and tells the listeners.
	/// </summary>
	void UpdateQuality()
	{
		int quality = this.CurrentQuality;
		if (QualitySettings.GetQualityLevel() != quality)
		{
			QualitySettings.SetQualityLevel(quality, true);
		}
		if (this.OnChangeQuality != null)
		{
			this.OnChangeQuality((QualityLevel)quality);
		}
	}
}
