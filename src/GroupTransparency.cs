using UnityEngine;

/// <summary>
/// Also runs in the editor.
/// </summary>
[ExecuteInEditMode]
public class GroupTransparency : MonoBehaviour
{
  public Renderer[] renderers = new Renderer[0];
  public float opacity = 1.0f;

  void Update()
  {
    for (int ictr = 0; ictr < renderers.Length; ictr++)
    {
      Renderer renderer = (Renderer) renderers[ictr];
      for (int jctr = 0; jctr < renderer.sharedMaterials.Length; jctr++)
      {
        Material material;
        // In play mode, renderer.materials gives per-renderer copies. In the editor, the shared
        // assets are edited directly.
        if (Application.isPlaying)
          material = renderer.materials[jctr];
        else
          material = renderer.sharedMaterials[jctr];
        
        // Empty material slots are skipped.
        if (material != null)
        {
          Color color = material.GetColor("_Color");
          material.SetColor("_Color", new Color(color.r, color.g, color.b, opacity));
        }
      }
    }  
  }
}
