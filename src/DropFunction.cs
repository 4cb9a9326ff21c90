/*
 * The drops lying in the scene: each one is removed when its time is up, checked on every
 * NetworkController tick.
 */
using System.Collections.Generic;
using UnityEngine;

public class DropFunction : MonoBehaviour
{
    public static DropFunction instance;

    /// <summary>Seconds a drop stays.</summary>
    public float m_DropLifeTime = 30f;

    private readonly Dictionary<GameObject, float> m_Drops = new Dictionary<GameObject, float>();

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public void AddDrop(GameObject drop)
    {
        m_Drops[drop] = Time.time + m_DropLifeTime;
    }

    public void FixedUpdateDropFunction()
    {
        List<GameObject> expired = new List<GameObject>();
        foreach (KeyValuePair<GameObject, float> drop in m_Drops)
        {
            if (drop.Key == null || Time.time >= drop.Value)
            {
                expired.Add(drop.Key);
            }
        }
        foreach (GameObject go in expired)
        {
            m_Drops.Remove(go);
            if (go != null)
            {
                Destroy(go);
            }
        }
    }
}
