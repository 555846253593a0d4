/*
 * Runs one download per component and delivers the result to callbacks. LoadElementFromBundle
 * looks up the asset's bundle and version in AssetBundleManager.bundleElements. It downloads the
 * bundle unless AssetBundleManager.loadedObjects already holds it under the asset name, then loads
 * the asset, passes it to every handler in onLoadComplete and destroys the component through Kill.
 * CancelLoad, ForceKill and load errors also end in Kill, which frees the request and removes the
 * loader from AssetBundleManager.loaders. The icon and texture coroutines fetch single files from
 * the server and skip that bookkeeping.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class AssetLoader : MonoBehaviour
{
    string resourceName;

    /// <summary>
    /// Multicast: each request for the same resource adds its handler, and every handler gets the
    /// one loaded object.
    /// </summary>
    public Action<Object> onLoadComplete;
    private WWW www;


    public IEnumerator LoadIconFromWWW(IconToLoad icon)
    {
        // This local www hides the field, so Kill and IsLoadingNow do not see icon downloads.
        var www = new WWW(AssetBundleManager.url + "icons/" + icon.name);
        yield return www;

        if (www.error != null)
        {
            RacingLog.LogError(icon.name + " error:" + www.error);
        }
        else
        {
            icon.OnTextureLoaded(www.texture);
        }
    }


    public IEnumerator LoadTextureFromWWW(TextureToLoad texture)
    {
        // As with icons, the local www is separate from the field that Kill disposes.
        var www = new WWW(AssetBundleManager.url + "textures/" + texture.name);
        yield return www;

        if (www.error != null)
        {
            RacingLog.LogError(texture.name + " error:" + www.error);
        }
        else
        {

            texture.textureHandler(www.texture);
        }
    }

    public IEnumerator LoadElementFromBundle(AssetBundleElementToLoad element)
    {
        AssetBundleManager.AssetDebugLog("LoadElementFromBundle");
        Log("LoadElementFromBundle " + element.name);

        resourceName = element.name;
        // Added, not assigned, so handlers already waiting on this loader are kept.
        onLoadComplete += element.handler;
        var elName = element.name;

        if (!AssetBundleManager.loadedObjects.ContainsKey(elName))
        {

            AssetBundleManager.AssetDebugLog("Bundle not loaded yet");

            var bundleElem = GetBundleElementByName(elName);
            if (bundleElem == null)
            {
                RacingLog.LogError("Cannot find element " + elName + " in bundles");
                yield break;
            }

            var assetVersion = bundleElem.GetVersion();

            AssetBundleManager.AssetDebugLog("Trying to load " + AssetBundleManager.url + bundleElem.GetBundle() + " version " + assetVersion);

            // A download already started on this loader is reused instead of starting a second
            // one.
            if (www == null)
            {
                if (AssetBundleManager.glb.IsEnableAssetCaching)
                {
                    // With caching on, the manifest version decides whether the cached bundle is
                    // still valid, and a raised version forces a fresh download.
                    www = WWW.LoadFromCacheOrDownload(AssetBundleManager.url + bundleElem.GetBundle(), bundleElem.GetVersion());
                }
                else
                {
                    www = new WWW(AssetBundleManager.url + bundleElem.GetBundle());
                }
            }

            yield return www;

            // www is null here if Kill ran during the wait, because CancelLoad and ForceKill clear
            // it.
            if (www == null || www.error != null)
            {
                LoadingErrorHandle(elName);
                yield break;
            }

            AssetBundleManager.AssetDebugLog("Load complete");

            AssetBundleManager.loadedObjects[elName] = www.assetBundle;
        }

        var assetBundle = AssetBundleManager.loadedObjects[elName] as AssetBundle;
        // Load returns null when the bundle has no asset of that name, and the handlers then
        // receive null.
        onLoadComplete(assetBundle.Load(elName));

        AssetBundleManager.AssetDebugLog("Delegate called");

        // Ends this loader once the callbacks have run.
        Kill();
    }


    /// <summary>
    /// Linear scan that returns the first match, or null when the manifest lists no such asset.
    /// </summary>
    BundleElement GetBundleElementByName(string name)
    {
        foreach (var bundleElement in AssetBundleManager.bundleElements)
        {
            if (bundleElement.GetName() == name)
            {
                return bundleElement;
            }
        }
        return null;
    }


    public void CancelLoad(Action<Object> onLoadCompleteCallback)
    {
        Log("Download of " + resourceName + "was cancelled");
        // The passed callback is removed; the download is killed when no other handler waits for it.
        onLoadComplete -= onLoadCompleteCallback;
        if (onLoadComplete == null && www != null)
        {
            Kill();
        }
    }

    public void ForceKill()
    {
        Kill();
    }

    public bool IsLoadingNow()
    {
        // False before any download starts and after Kill.
        return www != null && !www.isDone;
    }

    /// <summary>
    /// Disposes the request, removes this loader from the shared table under resourceName and
    /// destroys only this component, not its GameObject.
    /// </summary>
    void Kill()
    {
        Log("Try to kill www of " + resourceName);
        if (www != null)
        {
            www.Dispose();
            www = null;
            Log("www killed successfully");
        }

        AssetBundleManager.loaders.Remove(resourceName);

        Destroy(this);
    }

    static void Log(string msg)
    {
        if (Global.instance.isAssetLoaderDebug)
        {
            RacingLog.Log(msg);
        }
    }

    void LoadingErrorHandle(string resourceName)
    {

        if (www == null)
        {
            Log("WWW is null, after loading " + resourceName);
        }
        else
        {
            RacingLog.LogError(resourceName + " error: " + www.error);
        }

        Kill();
    }
}
