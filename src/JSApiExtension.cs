/*
 * Runs small scripts in the hosting web page: one reloads the whole page, losing unsaved state,
 * and the other calls the page's RequestSocialPlatform function with the Unity object and method
 * that should receive its answer.
 */
using VK.JSApi;
using UnityEngine;

public static class JSApiExtension
{
    
    /// <summary>
    /// Reloads VK Application SWF.
    /// All unsaved data will lost.
    /// </summary>
    public static void ReloadApplication()
    {
        Application.ExternalEval("location.reload();");
    }

    /// <summary>
    /// Request describe information about current environment.
    /// </summary>
    public static void RequestSocialPlatform(string gameObjectName, string callbackName)
    {
        Application.ExternalEval(string.Format("RequestSocialPlatform('{0}', '{1}');", gameObjectName, callbackName));
    }
}
