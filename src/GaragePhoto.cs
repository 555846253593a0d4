/*
 * Runs a garage photo mode. Activate swaps the normal UI cameras for the photo UI cameras and puts
 * the rotating garage camera into photo mode. While the mode is active, Update lets Escape leave
 * it and the scroll wheel zoom between 50 and 70 degrees of field of view. MakePhoto, a
 * RenderToTextureBase override, renders an 800×444 RGB565 image with a temporary SSAA effect,
 * stamps the logo on it, shows a loading screen and posts it to the social network wall with a
 * localized message. The SHOOTING state blocks another shot until OnResponse restores the UI.
 */
using UnityEngine;
using System;

public class GaragePhoto : RenderToTextureBase {
    enum STATE {NULL, IDLE, ACTIVE, SHOOTING};
    public Camera mainCamera;
    public Camera uiCameraCam;
    public UICamera uiCamera;
    public Vignetting vignette;
    public Texture2D logo;
    public Camera photoUICameraCam;
    public UICamera photoUICamera;
    public GameObject loadingScreen;
    public GameObject photoButton;
    public grgCameraRotate cameraRotate;

    public float defaultCameraFov;

    private STATE state = STATE.IDLE;
    private float targetFov;
    private float minFov = 50f;
    private float maxFov = 70f;

    void Awake() {
        targetFov = defaultCameraFov;
    }

	void Update () {
        if (state == STATE.ACTIVE) {
            if (Input.GetKeyDown(KeyCode.Escape)) {
                Activate(false);
            }

            // A scroll value of 0.1 lowers targetFov by 5, so scrolling forward narrows the view;
            // the clamp then holds it between minFov and maxFov.
            targetFov -= Input.GetAxis("Mouse ScrollWheel") * 50f;
            targetFov = Mathf.Clamp(targetFov, minFov, maxFov);
        }

        if (state == STATE.ACTIVE) {
            cameraRotate.SetFovDestination(targetFov);
        }
    }

    public void Activate(bool isOn) {
        state = isOn ? STATE.ACTIVE : STATE.IDLE;
        cameraRotate.SetPhotoMode(isOn);

        uiCameraCam.enabled = !isOn;
        uiCamera.enabled = !isOn;

        photoUICameraCam.enabled = isOn;
        photoUICamera.enabled = isOn;

        if (isOn) {
            cameraRotate.SetFovDestination(defaultCameraFov);
        }
    }

    public void Shot() {
        Activate(false);
        RacingLog.Log("Photo shot");
    }

    protected override void MakePhoto() {
        if (state == STATE.ACTIVE) {
            // Set before any work, so a second call while the photo is being posted finds no
            // ACTIVE state and does nothing.
            state = STATE.SHOOTING;

            AntialiasingAsPostEffect aa = gameObject.AddComponent<AntialiasingAsPostEffect>();
            aa.ssaaShader = Shader.Find( "Hidden/SSAA" );
            aa.mode = AAMode.SSAA;
            
            // The SSAA component exists only around the base render and is destroyed right after
            // it.
            base.MakePhoto();

            // The logo is stamped after rendering, so currentTexture already holds the marked
            // image when it is posted.
            AddMark();
            
            Destroy (aa);
            
            loadingScreen.SetActive(true);
            ScreensManager.instance.ShowScreen(ScreensManager.SCREEN.LOADING_TUNING);
            
            RacingLog.Log ("send request to post the photo");
            
            var message = Localization.instance.Get( "UI_LABEL_VK_PHOTO_POST_MESSAGE" );
            var modelName = Localization.instance.Get("UI_CAR_MODEL_" + Global.UserProfile.activeCar);
            message = String.Format( message, modelName );
            
            Global.SocialNetwork.PostPhotoOnWall(currentTexture, message, OnResponse);
        }
    }
    
    protected override Vector2 GetSize() {
        return new Vector2(800f, 444f);
    }
    
    protected override RenderTextureFormat GetRenderTextureFormat() {
        return RenderTextureFormat.RGB565;
    }
    
    /// <summary>
    /// Both arguments are ignored: success and failure alike hide the loading screens, count the
    /// photo and allow another shot.
    /// </summary>
    void OnResponse(bool response, string result) {
        ScreensManager.instance.HideScreen( ScreensManager.SCREEN.LOADING_TUNING );
        GameStatistics.OnPhotoMake();

        loadingScreen.SetActive(false);
        photoButton.SetActive(true);

        state = STATE.ACTIVE;
    }

    private void AddMark() {
        // The logo's right edge meets the image's right edge and its bottom row sits at 85% of the
        // height, so an 800×444 image and a logo w pixels wide give the offset (800 − w, 377).
        Texture2D res = new Texture2D( (int)GetSize().x, (int)GetSize().y );
        Vector2 markOffset = new Vector2( res.width - logo.width, res.height * 0.85f);

        res.SetPixels( currentTexture.GetPixels() );
           // add image
        for (int j = 0; j < logo.height; j++) {
            for (int i = logo.width - 1; i >= 0; i--) {
                int texX = i + (int)markOffset.x;
                int texY = j + (int)markOffset.y;
                // The logo colour is weighted by its alpha, and the background by 1 minus alpha
                // squared: a logo pixel with alpha 0.5 adds half its colour over 75% of the
                // background.
                Color addCol = logo.GetPixel(i, j) * logo.GetPixel(i, j).a;
                Color initCol = res.GetPixel(texX, texY) * (1f - addCol.a);
                res.SetPixel( texX, texY, (initCol + addCol) );
            }
        }
        
        res.Apply();
        currentTexture = res;
    }
}
