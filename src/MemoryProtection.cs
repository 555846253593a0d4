/*
 * Responds to each tampered SecuredInt report: raises the profile's violation count, shows a
 * critical error, saves the profile and reports it to statistics.
 */
using UnityEngine;
using S;


public class MemoryProtection : MonoBehaviour
{
    private void Start()
    {
        SecuredInt.OnSecuredIntHacked += OnSecuredIntHacked;
    }

     void OnDestroy()
    {
        SecuredInt.OnSecuredIntHacked -= OnSecuredIntHacked;
    }

    private void OnSecuredIntHacked()
    {
        Global.UserProfile.violationCount++;
        // The first violation shows the warning text; the second and later show the ban text.
        if(Global.UserProfile.violationCount >= 2)
        {
            PopupScreenFactory.ShowCriticalErrorScreen("UI_ERROR_LABEL_MEMORY_HACK", "UI_ERROR_INFO_MEMORY_HACK_BAN");
        }
        else
        {
            PopupScreenFactory.ShowCriticalErrorScreen("UI_ERROR_LABEL_MEMORY_HACK", "UI_ERROR_INFO_MEMORY_HACK_WARNING");
        }
        Global.Server.Save();
        GameStatistics.OnMemoryHackDetected();
    }
}
