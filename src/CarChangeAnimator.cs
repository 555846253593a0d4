/*
 * Hides and shows the car's first child renderer while driving a camera ScreenOverlay. Update
 * copies the intensity field into the overlay each frame while the component is enabled.
 * UpdateRenderer reports visibility changes through the two callbacks.
 */
using UnityEngine;

public class CarChangeAnimator : MonoBehaviour 
{
    public System.Action onShowRenderer;
    public System.Action onHideRenderer;
    public Camera mainCamera;

    private Renderer fbx;
    private ScreenOverlay screenOverlay;

    public float intensity = 1;
    private bool visible = true;

    void Start()
    {
        screenOverlay = mainCamera.GetComponent<ScreenOverlay>();
        fbx = GetComponentInChildren<Renderer>();
        
        // Update stays off until something sets enabled, so the overlay is not driven at start.
        enabled = false;
    }

    void Update()
    {
        screenOverlay.intensity = intensity;
    }
    
    public void Show()
    {
        if (!visible)
        {
            visible = true;
            UpdateRenderer();
        }
    }

    public void Hide()
    {
        if (visible)
        {
            // Stopping first makes Play restart the fade from its beginning even if it is already
            // running.
            animation.Stop("ClothHideCameraFade");
            animation.Play("ClothHideCameraFade");
            visible = false;
        }
    }

    /// <summary>
    /// Applies the visible flag to the renderer, then invokes the matching show or hide callback
    /// through ActionsUtil.TryCall.
    /// </summary>
    void UpdateRenderer()
    {
        fbx.enabled = visible;

        if (visible)
        {
            ActionsUtil.TryCall(onShowRenderer);
        }
        else
        {
            ActionsUtil.TryCall(onHideRenderer);
        }
    }

    /// <summary>
    /// Turns off both the overlay and this component's Update together.
    /// </summary>
    private void DisableScreenOverlayComponent()
    {
        screenOverlay.enabled = false;
        enabled = false;
    }

    private void EnableScreenOverlayComponent()
    {
        screenOverlay.enabled = true;
        enabled = true;
    }
}
