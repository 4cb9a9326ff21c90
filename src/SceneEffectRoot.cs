/*
 * The scene's parent object of spawned effects and name plates (Instance, set while the object
 * exists).
 */
using UnityEngine;

public class SceneEffectRoot : MonoBehaviour
{
    public static SceneEffectRoot Instance;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }
}
