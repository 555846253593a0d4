/*
 * Drives VK start-up on the Unity object that receives page messages. Init sets JSCore.GameObjName
 * to this object's name before calling JSCore.Init, so the page calls InitSuccess here, which asks
 * for the URL parameters. OnGetParams stores each parameter as it arrives. OnGetParamsDone then
 * configures VKRequests from them and releases the actions queued through CallAfterInit.
 */
using System.Collections.Generic;
using VK.Core;
using UnityEngine;

[RequireComponent(typeof(VKRequests))]
public class VKCommunicator : MonoBehaviour, IInitDependent
{
    public Dictionary<string, string> Params;
    VKRequests VKReq;

    DelayedInit delayedInit = new DelayedInit();

    // Use this for initialization
    public void Init()
    {
        Params = new Dictionary<string, string>();
        VKReq = GetComponent<VKRequests>();
        VKReq.OnError += new ResponseCallback(OnErrorCallback);
        JSCore.GameObjName = name;
        transform.gameObject.AddComponent<PersistentObject>(); //Save game object if app reload
        JSCore.Init("InitSuccess"); // Callback of function must begins with Upper char.
    }

    public void CallAfterInit(System.Action callback)
    {
        delayedInit.CallAfterInit(callback);
    }

    // Callback of init function from VK.JSCore
    public void InitSuccess(string ParamData)
    {
        JSCore.GetParams("OnGetParams", "OnGetParamsDone");// Callback of function must begins with Upper char.
    }

    // Next callback after InitSuccess called back.
    public void OnGetParams(string ParamData)
    {
        Debug.Log("Received params from VK: " + ParamData.Split('=')[0]);
        string[] param = ParamData.Split('=');
        // "sid=ab" becomes key sid with value ab; a parameter seen twice throws, because
        // Dictionary.Add rejects duplicate keys.
        Params.Add(param[0], param[1]);
    }

    // Last callback for receiving params
    public void OnGetParamsDone()
    {
        Debug.Log("All VK get params received");
        // The query string must include api_url, api_id, viewer_id, secret and sid, or the indexer
        // throws.
        VKReq.Init(
            Params["api_url"],
            Params["api_id"],
            Params["viewer_id"],
            RequestFormat.XML,
            Params["secret"],
            string.Empty,
            Params["sid"]);
        delayedInit.SendReadyNotification();
    }

    public VKRequests VKRequests
    {
        get
        {
            return VKReq;
        }
    }

    public void OnErrorCallback(string ParamData)
    {
        Debug.LogError(ParamData);
    }
}
