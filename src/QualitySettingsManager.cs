/*
 * Reports the quality level: Unity's current level before global init, the profile's level
 * afterwards. The first read after init forces Simple if the player never chose a level. A user
 * choice applies the level, stores it in the profile, saves, and calls UpdateQuality.
 */
using UnityEngine;

public partial class QualitySettingsManager : MonoBehaviour {
    public bool isQualityAdjusted = false;

    public System.Action<QualityLevel> OnChangeQuality;

    bool isInitDone = false;

    void Start()
    {
        Global.CallAfterInit(Init);
    }

    void Init()
    {
        isInitDone = true;
        UpdateQuality();
    }

	public int CurrentQuality
	{
        get 
        {
            if (isInitDone)
            {
                if (!Global.UserProfile.isQualityOverrided)
                {
                    Global.UserProfile.qualityLevel = (int)QualityLevel.Simple;
                    Global.UserProfile.isQualityOverrided = true;
                }
                return Global.UserProfile.qualityLevel;
            }

            return QualitySettings.GetQualityLevel();
        }
	}
	
	public void SetQualityByUserChoice(int qualityLevel)
	{
		// Choosing the current level does nothing, so no save is made.
		if (qualityLevel == CurrentQuality)
		{
			return;
		}
		
        // The true argument is applyExpensiveChanges, so costly settings such as anti-aliasing are
        // applied as well.
        QualitySettings.SetQualityLevel(qualityLevel, true);

		Global.UserProfile.isQualityOverrided = true;
		Global.UserProfile.qualityLevel = qualityLevel;
		Global.Server.Save();

		UpdateQuality();
	}
	
}
