// Stand-in for the engine's Standard Assets image-effect base, written from its callers:
// an effect on a camera with a shader; its material is made from the shader when first used.
using UnityEngine;

[RequireComponent(typeof(Camera))]
[AddComponentMenu("")]
public class ImageEffectBase : MonoBehaviour
{
    public Shader shader;
    private Material m_Material;

    protected virtual void Start()
    {
        if (shader == null || !shader.isSupported) enabled = false;
    }

    protected Material material
    {
        get
        {
            if (m_Material == null)
            {
                m_Material = new Material(shader);
            }
            return m_Material;
        }
    }

    protected virtual void OnDisable()
    {
        if (m_Material) DestroyImmediate(m_Material);
    }
}
