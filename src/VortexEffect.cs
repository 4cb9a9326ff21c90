/*
 * Distorts each camera frame through ImageEffects.RenderDistortion using this component's angle,
 * center and radius; the shown code differs from the twirl effect only in its 0.4 default radius.
 */
using UnityEngine;

[AddComponentMenu("Image Effects/Vortex")]
[ExecuteInEditMode]
public class VortexEffect : ImageEffectBase {
    public Vector2 radius = new Vector2(0.4f, 0.4f);
    public float angle = 50f;
    public Vector2 center = new Vector2(0.5f, 0.5f);

    void OnRenderImage (RenderTexture source, RenderTexture destination)
    {
		ImageEffects.RenderDistortion (material, source, destination, angle, center, radius);
    }
}
