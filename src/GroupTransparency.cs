/*
 * Every frame, in the editor too, sets the alpha of _Color on each material of the listed
 * renderers to opacity. In play mode it edits per-renderer material instances, so the shared
 * assets keep their alpha. In edit mode it writes to the shared materials directly.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GroupTransparency : MonoBehaviour
{
  public Renderer[] renderers = new Renderer[0];
  public float opacity = 1.0f;

  void Update()
  {
    for (int i = 0; i < renderers.Length; i++)
    {
      Renderer renderer = renderers[i];
      for (int j = 0; j < renderer.sharedMaterials.Length; j++)
      {
        Material material;
        if (Application.isPlaying)
          material = renderer.materials[j];
        else
          material = renderer.sharedMaterials[j];
        
        if (material != null)
        {
          Color color = material.GetColor("_Color");
          material.SetColor("_Color", new Color(color.r, color.g, color.b, opacity));
        }
      }
    }  
  }
}
