/*
 * Base of the scene singletons that outlive a level load: the first instance is kept in Instance
 * and marked DontDestroyOnLoad; a later copy in a newly loaded scene destroys itself.
 */
using UnityEngine;

public class singleDontDestroy<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T Instance { get; private set; }

    protected virtual void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this as T;
        DontDestroyOnLoad(gameObject);
    }
}
