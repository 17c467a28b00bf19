using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fades the alpha of every child material from 1 to 0 over lerpTime once FadeMaterials is called.
/// </summary>
public class FadeAlphaOnMaterials : MonoBehaviour
{
    public float lerpTime = 2f; // The duration over which the material's alpha will be lerped to 0
    private float currentTime; // Current time since the lerping process started
    private List<Material> materials = new List<Material>(); // List to store the materials
    private bool isLerping; // Flag to track if the lerping process is ongoing

    private void Start()
    {
        // Get all the materials of the renderers that are children of the root object
        foreach (Renderer renderer in GetComponentsInChildren<Renderer>())
        {
            // Renderers whose object name contains "pie" keep their alpha.
            if( renderer.gameObject.name.Contains( "pie" ) )
            	continue;
            // Renderer.materials returns per-renderer copies, so fading here does not touch shared
            // assets.
            foreach (Material material in renderer.materials)
            {
                materials.Add(material);
            }
        }
    }
    
    public void
    FadeMaterials()
    {
            isLerping = true;
            currentTime = 0f;
    }

    private void Update()
    {
        // Lerp the alpha value of each material if the lerping process is ongoing
        if (isLerping)
        {
            currentTime += Time.deltaTime;
            // Clamping keeps alpha at exactly 0 on the last frame even if currentTime overshoots
            // lerpTime.
            float t = Mathf.Clamp01(currentTime / lerpTime);
            float alpha = Mathf.Lerp(1f, 0f, t);
            foreach (Material material in materials)
            {
                Color color = material.color;
                color.a = alpha;
                material.color = color;
            }
            if (currentTime >= lerpTime)
            {
                isLerping = false; // Stop the lerping process after the duration is completed
            }
        }
    }
}
