/*
 * Blurs camera frames by blending each new frame into a persistent accumulation texture, with the
 * blend weight scaled by the current frame rate so the trail looks similar at any fps. The texture
 * is created lazily, kept across frames and destroyed when the effect is disabled.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu ("Image Effects/MMotionBlurFpsIndependent(Color Accumulation)")]
[RequireComponent(typeof(Camera))]
public class MotionBlurFpsIndependent : ImageEffectBase {    
    public bool extraBlur = false;
    private RenderTexture accumTexture;
	
    public FPSCounter fpsCounter;
	public float minBlur = 0.18f;
	public float blurAmount = 0.8f;
	public float maxBlur = 0.6f;
    private readonly float defaultFps = 60.0f;	

    protected override void Start ()
    {        
        if (!SystemInfo.supportsRenderTextures) {            
            enabled = false;
            return;
        }
        base.Start ();
    }

    protected override void OnDisable() {
        base.OnDisable();
        DestroyImmediate(accumTexture);
    }

    // Called by camera to apply image effect
    void OnRenderImage (RenderTexture source, RenderTexture destination) {    
        // Create the accumulation texture
        if (accumTexture == null || accumTexture.width != source.width || accumTexture.height != source.height) {
            // The texture is rebuilt on first use or after any resize, then seeded with the
            // current frame so the first blend does not fade in from empty.
            DestroyImmediate (accumTexture);
            accumTexture = new RenderTexture(source.width, source.height, 0);
            accumTexture.hideFlags = HideFlags.HideAndDontSave;
            Graphics.Blit( source, accumTexture );
        }

		if (extraBlur) {			
			// The quarter-size round trip softens the accumulated image; for a 1920x1080 source
			// the temporary texture is 480x270.
			RenderTexture lowResTexture = RenderTexture.GetTemporary(source.width / 4, source.height / 4,0);
			Graphics.Blit(accumTexture, lowResTexture);
			Graphics.Blit(lowResTexture, accumTexture);
			RenderTexture.ReleaseTemporary(lowResTexture);
		}

        float fpsRatio = fpsCounter.GetFPS() / defaultFps;
        // At 30 fps the ratio is 0.5, giving 0.8 × 0.5 = 0.4, which lies inside the 0.18–0.6
        // range; at 60 fps the product 0.8 is clamped to 0.6.
        float clampedBlur = Mathf.Clamp(blurAmount * fpsRatio, minBlur, maxBlur);
        
        material.SetTexture("_MainTex", accumTexture);
        material.SetFloat("_AccumOrig", 1.0F-clampedBlur);
		
        // We are accumulating motion over frames without clear/discard
        // by design... the texture is already there from the previous frame
		Graphics.Blit( source, accumTexture, material);
        Graphics.Blit( accumTexture, destination);	            
	}    
}
