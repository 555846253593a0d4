/*
 * Sends signed HTTP requests to the VK API and uploads images, running Unity's WWW in coroutines.
 * Init must be called first, since it stores the URL, ids and secrets that each request uses.
 * Requests are built from sorted key=value fields and signed with an MD5 of their concatenation.
 * The text response, or the error, is handed back through a callback or the OnError event.
 * DecodeJSON turns a flat JSON object into a string dictionary.
 */
using System.Security.Cryptography;
using System.Collections;
using VK.Core;
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using UnityEngine;


// In this wrapper by default used xml format request of response from request method
public class VKRequests : MonoBehaviour
{
    string Api_id;
    string Viewer_id;
    string Secret;
    string Sid;
    string ApiURL;


    /// <summary>
    // You don't want to use this field
    // [No VK API Secret in browser]
    /// </summary>
    public string API_Secret;



    public event ResponseCallback OnError;
    public RequestFormat Format;


    public void Init(string api_url, string api_id, string viewer_id, RequestFormat format, string secret, string api_secret, string sid)
    {
        ApiURL = api_url;
        Api_id = api_id;
        Viewer_id = viewer_id;
        Format = format;
        Secret = secret;
        // An empty api_secret keeps whatever API_Secret already holds, such as a value set in the
        // Inspector.
        if (api_secret != string.Empty)
            API_Secret = api_secret;
        Sid = sid;
    }

    public void SendRequest(string method, ResponseCallback callback, params string[] metParams)
    {
        // Form 
        string RequestKVPairedString = string.Empty;
        WWWForm RequestForm = new WWWForm();


        // Get all keys and values from params
        List<string> Pars2Add = new List<string>();
        Pars2Add.AddRange(metParams);
        Pars2Add.Add("api_id=" + Api_id);
        if (Format != RequestFormat.XML)
            Pars2Add.Add("format=" + Format);
        Pars2Add.Add("v=3.0");
        Pars2Add.Add("method=" + method);
        // Sorting fixes the order used for the signature: metParams "uids=1" plus the added fields
        // sort to api_id=42, method=getProfiles, uids=1, v=3.0, concatenated as
        // "api_id=42method=getProfilesuids=1v=3.0".
        Pars2Add.Sort();

        // Adding it to fields of WWW request
        foreach (string Param in Pars2Add)
        {
            RequestKVPairedString += Param;
            // Splitting at the first '=' only lets a value itself contain '='.
            string[] KVPair = Param.Split(new[] { '=' }, 2);
            RequestForm.AddField(KVPair[0], KVPair[1]);
        }



        // Generate md5 hash of user_id + paramString + VK.ApplicationAPISecret
        string signature = GetMD5(Viewer_id + RequestKVPairedString + Secret);
        // sid and sig are added after signing, so neither is part of the signed string.
        RequestForm.AddField("sid", Sid);
        RequestForm.AddField("sig", signature);
        StartCoroutine(CallbackOnResponse(ApiURL, RequestForm, callback));
    }

    // Use this method only for server-side apps
    public void SendSecureRequest(string method, ResponseCallback callback, params string[] metParams)
    {
        // Form 
        string RequestKVPairedString = string.Empty;
        WWWForm RequestForm = new WWWForm();


        // Get all keys and values from params
        List<string> Pars2Add = new List<string>();
        Pars2Add.AddRange(metParams);
        Pars2Add.Add("api_id=" + Api_id);
        if (Format != RequestFormat.XML)
            Pars2Add.Add("format=" + Format);
        Pars2Add.Add("v=3.0");
        Pars2Add.Add("method=" + method);
        Pars2Add.Sort();

        // Adding it to fields of WWW request
        foreach (string Param in Pars2Add)
        {
            RequestKVPairedString += Param;
            string[] KVPair = Param.Split(new[] { '=' }, 2);
            RequestForm.AddField(KVPair[0], KVPair[1]);
        }



        // Generate md5 hash of paramString + API_Secret
        string signature = GetMD5(RequestKVPairedString + API_Secret);
        RequestForm.AddField("sig", signature);
        StartCoroutine(CallbackOnResponse(ApiURL, RequestForm, callback));
    }


    public void UploadPhotos(string URL, Texture2D[] Photos, ResponseCallback callback)
    {
        WWWForm RequestForm = new WWWForm();
        for (int i = 0; i < Photos.Length; i++)
            RequestForm.AddBinaryData("file" + (i + 1), Photos[i].EncodeToPNG(), Photos[i].name + ".png", "image/png");


        StartCoroutine(CallbackOnResponse(URL, RequestForm, callback));
    }

    public void UploadPhotoToWall(string URL, Texture2D Photo, ResponseCallback callback)
    {
        WWWForm RequestForm = new WWWForm();
        RequestForm.AddBinaryData("photo", Photo.EncodeToPNG(), Photo.name + ".png", "image/png");


        StartCoroutine(CallbackOnResponse(URL, RequestForm, callback));
    }



    IEnumerator CallbackOnResponse(string URL, WWWForm form, ResponseCallback callback)
    {
        WWW www = new WWW(URL, form);
        yield return www;
        // A transport error goes to OnError and the callback is skipped; with a null callback, a
        // successful response is simply dropped.
        if (www.error != null)
            OnError(www.error);
        else
            if (callback != null)
                callback(www.text);
    }


    // Little converter function
    public Dictionary<string, string> DecodeJSON(string JSONstring)
    {
        Dictionary<string, string> ret = new Dictionary<string, string>();
        // Drops the opening brace; the loop then reads one key for each colon until none are left.
        // E.g. {"a":"x,y","b":5} gives a = x,y and b = 5: the quoted value ends at its closing
        // quote, so its comma is kept, while 5 ends at '}'.
        string rest = JSONstring.Remove(0, 1);

        int colonIndex = rest.IndexOf(':');
        int valueEnd = -1;
        while (colonIndex != -1)
        {
            string Value = string.Empty;
            string KeyDec = rest.Substring(0, colonIndex).Trim(' ', '\t', '\r', '\n', ',', '"');
            rest = rest.Remove(0, colonIndex + 1).TrimStart();


            // A quoted value ends at its closing quote (escaped ones skipped), any other at the next ',' or '}'
            if (rest.StartsWith("\""))
            {
                valueEnd = 1;
                while (rest[valueEnd] != '"')
                    valueEnd += rest[valueEnd] == '\\' ? 2 : 1;
                Value = Regex.Unescape(rest.Substring(1, valueEnd - 1));
                rest = rest.Remove(0, valueEnd + 1);
            }
            else
            {
                valueEnd = rest.IndexOfAny(new[] { ',', '}' });
                Value = rest.Substring(0, valueEnd).Trim();
                rest = rest.Remove(0, valueEnd);
            }
            
            colonIndex = rest.IndexOf(':');

            // A repeated key throws, because Dictionary.Add rejects duplicates.
            ret.Add(KeyDec, Value);
        }
        return ret;
    }

    string GetMD5(string input)
    {
        MD5 MD5 = MD5.Create();
        byte[] hash = MD5.ComputeHash(Encoding.UTF8.GetBytes(input));
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            // Two lowercase hex digits per byte give the 32-character digest used as sig.
            sb.Append(hash[i].ToString("x2"));
        }
        return sb.ToString();
    }
}
