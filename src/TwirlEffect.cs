/*
 * Twirls the camera image by passing each frame to ImageEffects.RenderDistortion, along with
 * ImageEffectBase's material and this component's angle, center and radius.
 */
using UnityEngine;

[AddComponentMenu("Image Effects/Twirl")]
[ExecuteInEditMode]
public class TwirlEffect : ImageEffectBase {
    public Vector2 radius = new Vector2(0.3f, 0.3f);
    public float angle = 50f;
    public Vector2 center = new Vector2(0.5f, 0.5f);

    void OnRenderImage (RenderTexture source, RenderTexture destination)
    {
		ImageEffects.RenderDistortion (material, source, destination, angle, center, radius);
    }
}
