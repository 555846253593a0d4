/*
 * Starts an asset bundle load named after the chosen model, and the loader's callback passes the
 * loaded object to the car constructor.
 */
using UnityEngine;

public class CarBodyLoader : MonoBehaviour 
{    
    public CarConstructor carConstructor;
    public S.CarModel model = S.CarModel.NUM1_PLAYER_CLASS1;

    void Start () {
        AssetBundleElementToLoad element = new AssetBundleElementToLoad(model.ToString(), OnAssetReady);
        Global.AssetBundleManager.LoadAssetElement(element);
        
    }

    void OnAssetReady(Object carAsset)
    {
        // The cast throws if the loaded asset is not a GameObject.
        GameObject go = (GameObject)carAsset;
        carConstructor.Init(go);
    }
}
