/*
 * Keeps a rendered snapshot of the car. Awake subscribes MakePhoto to the all-parts-loaded event
 * of the sibling CarVisualPartsCustomization, and OnDestroy removes that subscription. RenderCar
 * draws the car through the given camera into a small render texture and stores that texture as
 * the photo. GetPhoto returns the stored texture, or logs an error and calls MakePhoto again when
 * no photo exists yet.
 */
using UnityEngine;
using System.Collections;

public class CarFinishPhoto : MonoBehaviour {

    public Transform dbgRoot;
    public GameObject dbgTopRacerInfoPrefab;

    Texture photo;

    GameObject dbgTopRacerInfoObject;

	void Awake ()
	{
        GetComponent<CarVisualPartsCustomization>().OnAllPartsLoaded += MakePhoto;
	}

    void OnDestroy()
    {
        GetComponent<CarVisualPartsCustomization>().OnAllPartsLoaded -= MakePhoto;
    }

	void MakePhoto()
    {
    }

    private IEnumerator RenderCar(Camera finishCam)
    {
       
        // 238 by 162 pixels with a 32-bit depth buffer.
        finishCam.targetTexture = new RenderTexture(238, 162, 32, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default);
        finishCam.targetTexture.anisoLevel = 8;
        finishCam.targetTexture.filterMode = FilterMode.Trilinear;
        // The car sits on layer 14 only for the single Render call and is moved to layer 9 right
        // after it. The skybox is cleared and restored around the same call.
        GameObjectUtils.SetLayerRecursively( gameObject, 14 );
        
        Material skybox = RenderSettings.skybox;
        RenderSettings.skybox = null;
        AntialiasingAsPostEffect aa = finishCam.gameObject.AddComponent<AntialiasingAsPostEffect>();
        aa.ssaaShader = Shader.Find("Hidden/SSAA");
        aa.mode = AAMode.SSAA;

        finishCam.Render();
        GameObjectUtils.SetLayerRecursively(gameObject, 9);

        RenderSettings.skybox = skybox;
                     
        RenderTexture.active = finishCam.targetTexture;
        photo = finishCam.targetTexture;

        yield return null;
    }

    public Texture GetPhoto()
    {
        if (photo == null)
        {
            RacingLog.LogError("Didn't make photo on start");
            MakePhoto();
        }
        return photo;
    }
}
