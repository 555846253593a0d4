/*
 * Switches scenes. LoadLevel stops pending asset loads, frees memory, shows the loading screen and
 * runs LoadLevelMobile. When resources are not embedded, LoadLevelMobile first fetches the level
 * bundle, then asks PhotonNetwork to load the scene; progress goes out through OnLoadProgress and
 * the end through OnLoadComplete. Downloaded level bundles are kept per loader, so each level is
 * downloaded only once. LoadMenu loads the menu scene directly and fires both completion callbacks
 * right away.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using S;
using UnityEngine;

public class LevelLoader : MonoBehaviour
{
    public Action<float> OnLoadProgress ;
    public Action<string> OnLoadComplete;
    public Action OnMenuLoadComplete;

    public AssetBundleManager assetBundleManager;

    string levelToLoad;

    private WWW www;
    private AsyncOperation asyncOperation;
    private float loadBeginTime;

    private Dictionary<string, AssetBundle> loadedBundels = new Dictionary<string, AssetBundle>();

    public void LoadLevel(string sceneName)
    {
        // The Photon message queue is paused so no network messages are handled while the scene
        // changes. The progress loops in LoadScene follow this flag.
        PhotonNetwork.isMessageQueueRunning = false;
        // Loaders are killed before the manager's coroutines are stopped, and each ForceKill also
        // destroys its loader component.
        assetBundleManager.CancelAllLoads();
        assetBundleManager.StopAllCoroutines();
	    CleanUp();

        levelToLoad = sceneName;
        // Results of the previous race are dropped before the new level starts.
        Global.instance.lastResults = new List<RaceResult>();

	    if ( null != ScreensManager.instance )
	    {
	        ScreensManager.instance.HideAll();
            ScreensManager.instance.ShowScreen(ScreensManager.SCREEN.LOADING_TRACK);
	    }

        StartCoroutine(LoadLevelMobile(sceneName));
    }

    /// <summary>
    /// The menu is a built-in scene, so it is loaded directly rather than from a level bundle.
    /// </summary>
    public void LoadMenu()
    {
        CleanUp();
        SetLevelName("menu_01");
        Application.LoadLevel("menu_01");
        ActionsUtil.TryCall(OnLoadComplete, "menu_01");
        ActionsUtil.TryCall(OnMenuLoadComplete);
    }

    /// <summary>
    /// The loading screen has finished showing. Loading does not wait for it: LoadLevel has
    /// already started, so there is nothing more to do.
    /// </summary>
    public void OnShowLoadingScreen()
    {
    }

    /// <summary>
    /// Order: collect garbage, then unload assets that nothing references, then AllocateMemory.
    /// </summary>
    static void CleanUp()
    {
        GC.Collect();
        Resources.UnloadUnusedAssets();
        AllocateMemory();

    }

    static void AllocateMemory()
    {
        // allocate memory so level wont use much extra at runtime
        var chunks = new object[1024 * 10];
        // Allocate 1,024 byte chunks
        for (var i = 0; i < 1024; i++)
        {
            chunks[i] = new Byte[1024];
        }

        chunks = null;
    }

    IEnumerator LoadLevelMobile(string sceneName)
    {
        loadBeginTime = Time.time;

        Debug.Log("Load Level " + sceneName);
        Debug.Log("Level should load from " + AssetBundleManager.url + sceneName + ".unity3d");

        if (!Global.IsEmbedResources)
        {
            if (!loadedBundels.ContainsKey(sceneName))
            {
                Debug.Log("Downloading...");

                // Uses cache version 1, so a cached bundle for this level is reused as long as it
                // was stored under version 1.
                www = WWW.LoadFromCacheOrDownload(AssetBundleManager.url + sceneName + ".unity3d", 1);
                yield return www;

                // A failed download caches nothing, so the next load downloads again.
                if (www.error != null)
                {
                    Debug.LogError("Can't load level " + sceneName + ": " + www.error);
                    yield break;
                }

                Debug.Log("Started level loading");
                // The bundle is kept in loadedBundels, so returning to this level skips the
                // download and goes straight to LoadAll.
                loadedBundels.Add(sceneName, www.assetBundle);
            }

            AssetBundle myLoadedAssetBundle = loadedBundels[sceneName];
            myLoadedAssetBundle.LoadAll();
        }

        // The scene name is the bundle name plus Scene, so level track1 loads as track1Scene.
        // OnLoadComplete still receives the bundle name.
        yield return StartCoroutine("LoadScene", sceneName + "Scene");

        if ( null != ScreensManager.instance && Global.instance.mode == RacingMode.QUICK_RACE)
        {
            ScreensManager.instance.HideAll();
            ScreensManager.instance.ShowScreen(ScreensManager.SCREEN.HUD);
        }

        Debug.Log("Loading time = " + (Time.time - loadBeginTime));
        ActionsUtil.TryCall(OnLoadComplete, sceneName);
    }


    bool IsLevelReady
    {
        get
        {
            // Progress is reported only when the level's content is at hand: either embedded, or
            // with its bundle kept in loadedBundels.
            return Global.IsEmbedResources || loadedBundels.ContainsKey(levelToLoad);
        }
    }

    /// <summary>
    /// Maps network loading to one progress value from 0 to 1. The first loop, which runs while the
    /// message queue is running, covers 0 to 0.1. The second covers 0.1 to 1; for example,
    /// levelLoadingProgress 0.5 gives 0.1 + 0.45 = 0.55. The method returns only once progress
    /// reaches 1 with the queue running.
    /// </summary>
    IEnumerator LoadScene( string sceneName )
    {
        DoLoadLevelNetwork(sceneName);

        while (PhotonNetwork.isMessageQueueRunning)
        {
            if (IsLevelReady && (OnLoadProgress != null))
            {
                OnLoadProgress(PhotonNetwork.levelLoadingProgress*0.1f);
            }

            yield return null;
        }

        while (PhotonNetwork.levelLoadingProgress < 1 || !PhotonNetwork.isMessageQueueRunning)
        {
            if (IsLevelReady && (OnLoadProgress != null))
            {
                OnLoadProgress(0.1f + PhotonNetwork.levelLoadingProgress*0.9f);
            }

            yield return null;
        }

    }

    void SetLevelName(string sceneName)
    {
        Global.instance.loadedLevelName = sceneName;
    }

    void DoLoadLevelNetwork(string sceneName)
    {
        // Stores the name as given, including its Scene suffix, as Global.loadedLevelName, which
        // the track managers use to request replays.
        SetLevelName(sceneName);

        PhotonNetwork.LoadLevel(sceneName);
    }

}
