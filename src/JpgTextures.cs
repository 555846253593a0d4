/*
 * Component that runs in the editor and at runtime, decoding image bytes from a TextAsset into a
 * texture on the renderer's shared material. TryUpdateTexture builds a texture only when the
 * shared material has none. The ImageTextAsset setter stores the new asset, clears
 * renderer.material's texture and tries again.
 */
using UnityEngine;

[ExecuteInEditMode]
public class JpgTextures : MonoBehaviour {
    public TextAsset imageTextAsset;
    public TextureFormat format = TextureFormat.DXT1;
    public FilterMode filter = FilterMode.Trilinear;
    public bool mipmap = true;

    public TextAsset ImageTextAsset {
        set {
            imageTextAsset = value;
            renderer.material.mainTexture = null;
            TryUpdateTexture();
        }
    }

    void Start()
    {
        TryUpdateTexture();
    }

    void TryUpdateTexture()
    {
        if (imageTextAsset != null && renderer.sharedMaterial.mainTexture == null) {
            // The 4x4 size is only the starting size; LoadImage resizes the texture to the decoded
            // image.
            Texture2D tex = new Texture2D(4, 4, format, mipmap);
            tex.filterMode = FilterMode.Trilinear;
            tex.LoadImage(imageTextAsset.bytes);
            renderer.sharedMaterial.mainTexture = tex;
        }
    }

    void OnDestroy()
    {
        renderer.sharedMaterial.mainTexture = null;
    }
}
