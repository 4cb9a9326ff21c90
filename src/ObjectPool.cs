/*
 * The pool of spawned objects (effects, bullets, monsters, list items). CreateObject hands back
 * a hidden instance of the same prefab when one is free, else a new copy; DestroyObject hides an
 * instance and keeps it for the next CreateObject of its prefab. An object that the pool did not
 * make is destroyed instead. poolHandle is made on first use and outlives level loads.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour
{
    private static ObjectPool s_Handle;

    public static ObjectPool poolHandle
    {
        get
        {
            if (s_Handle == null)
            {
                GameObject go = new GameObject("ObjectPool");
                DontDestroyOnLoad(go);
                s_Handle = go.AddComponent<ObjectPool>();
            }
            return s_Handle;
        }
    }

    /// <summary>The prefab each instance was made from.</summary>
    private Dictionary<GameObject, GameObject> m_Source = new Dictionary<GameObject, GameObject>();
    /// <summary>The hidden instances of each prefab, ready for reuse.</summary>
    private Dictionary<GameObject, List<GameObject>> m_Free = new Dictionary<GameObject, List<GameObject>>();

    public GameObject CreateObject(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        if (prefab == null)
        {
            return null;
        }
        List<GameObject> free;
        if (m_Free.TryGetValue(prefab, out free))
        {
            while (free.Count > 0)
            {
                GameObject go = free[free.Count - 1];
                free.RemoveAt(free.Count - 1);
                if (go == null)
                {
                    continue;
                }
                go.transform.parent = null;
                go.transform.position = position;
                go.transform.rotation = rotation;
                go.SetActive(true);
                return go;
            }
        }
        GameObject obj = (GameObject)Instantiate(prefab, position, rotation);
        obj.SetActive(true);
        m_Source[obj] = prefab;
        return obj;
    }

    /// <summary>
    /// Hides an instance for reuse; toPoolRoot moves it under the pool's object, false leaves it
    /// under its parent. Giving back a hidden instance again changes nothing.
    /// </summary>
    public new void DestroyObject(GameObject go, bool toPoolRoot = true)
    {
        if (go == null)
        {
            return;
        }
        GameObject prefab;
        if (!m_Source.TryGetValue(go, out prefab))
        {
            Destroy(go);
            return;
        }
        List<GameObject> free;
        if (!m_Free.TryGetValue(prefab, out free))
        {
            free = new List<GameObject>();
            m_Free[prefab] = free;
        }
        if (free.Contains(go))
        {
            return;
        }
        go.SetActive(false);
        if (toPoolRoot)
        {
            go.transform.parent = transform;
        }
        free.Add(go);
    }
}
