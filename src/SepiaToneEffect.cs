/*
 * Tones each rendered camera frame by blitting it to the destination through the material that
 * ImageEffectBase supplies.
 */
using UnityEngine;

[AddComponentMenu("Image Effects/Sepia Tone")]
[ExecuteInEditMode]
public class SepiaToneEffect : ImageEffectBase {
    // Called by the camera to apply the image effect
    void OnRenderImage (RenderTexture source, RenderTexture destination) {
		Graphics.Blit (source, destination, material);
    }
}
