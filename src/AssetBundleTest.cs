/*
 * Downloads one bundle through Unity's cache and shows the connection status in a UILabel. It then
 * loads the asset named buggy asynchronously, shows the load progress on a UISlider, and spawns
 * the asset at this object's position and rotation. GetData runs as a coroutine started by name in
 * Start.
 */
using System;
using System.Collections;
using UnityEngine;

public class AssetBundleTest : MonoBehaviour {
    public GameObject label;

    public GameObject progressBar;

    String url = "http://bundles.example/cars.unity3d";


    void Start() {
        StartCoroutine("GetData");
    }

    IEnumerator GetData()
    {
        print("Getting data");
        // Uses cache version 2; a cached copy is used only if it was stored under this same
        // version.
        var www = WWW.LoadFromCacheOrDownload(url, 2);

        label.GetComponent<UILabel>().text = "Connecting to server";

        yield return www;

        // On a download error the label shows the message and the coroutine stops before any load.
        if (www.error != null)
        {
            label.GetComponent<UILabel>().text = www.error;
            yield break;
        }

        label.GetComponent<UILabel>().text = "Loading model...";
        var asyncLoad = www.assetBundle.LoadAsync("buggy", typeof(UnityEngine.Object));

        progressBar.GetComponent<UISlider>().enabled = true;
        while (!asyncLoad.isDone)
        {
            print(asyncLoad.progress);

            progressBar.GetComponent<UISlider>().sliderValue = asyncLoad.progress;
            yield return null;
        }

        label.GetComponent<UILabel>().text = "";
        progressBar.GetComponent<UISlider>().sliderValue = 1;

        GameObject buggy = Instantiate(asyncLoad.asset, transform.position, transform.rotation) as GameObject;
        // Scales the spawned model down a hundredfold.
        buggy.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
    }
}
