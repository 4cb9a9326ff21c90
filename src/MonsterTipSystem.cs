/*
 * Places coloured on-screen markers that follow given transforms, at most one per transform, and
 * recycles hidden markers from a storage list instead of destroying them.
 */
using UnityEngine;
using System.Collections.Generic;

public enum MonsterTipType
{
    MONSTER,
    FRIEND,
	BOSS
}

public class MonsterTipSystem : MonoBehaviour
{
    public GameObject template;

    public Transform root;

    /// <summary>
    /// Set in OnEnable, so the most recently enabled instance serves all callers.
    /// </summary>
    public static MonsterTipSystem Instance;

    public Color m_MonsterColor = Color.red;

    public Color m_FriendColor = Color.blue;

    void OnEnable()
    {
        Instance = this;
    }

    List<GameObject> m_Storage = new List<GameObject>();

    Dictionary<Transform, GameObject> m_All = new Dictionary<Transform, GameObject>();

    public void Add(Transform t, MonsterTipType tipType = MonsterTipType.MONSTER)
    {
        if (null == t)
        {
            return;
        }
        if (m_All.ContainsKey(t))
        {
            return;
        }
        GameObject go = null;
        if (m_Storage.Count > 0)
        {
            go = m_Storage[0];
            m_Storage.RemoveAt(0);
            go.SetActive(true);
        }
        else
        {
            go = NGUITools.CreateGameObject(template, root);
            // New markers survive scene loads, so the storage list keeps valid objects.
            DontDestroyOnLoad(go);
        }
        if (null == go)
        {
            return;
        }
        // Only MONSTER gets the monster colour; FRIEND and BOSS both take the friend colour.
        Color color = tipType == MonsterTipType.MONSTER ? m_MonsterColor : m_FriendColor;
        UIWidget[] ws = go.GetComponentsInChildren<UIWidget>();
        foreach (UIWidget w in ws)
        {
            w.color = color;
        }
        UITransformFollow transFollow = go.GetComponent<UITransformFollow>();
        if (null == transFollow)
        {
            transFollow = go.AddComponent<UITransformFollow>();
        }
        transFollow.m_Follow = t;
        m_All[t] = go;
    }

    /// <summary>
    /// Unknown transforms are ignored; the marker is deactivated and stored, and a later Add reuses
    /// the oldest stored marker first.
    /// </summary>
    public void Remove(Transform t)
    {
        if (m_All.ContainsKey(t))
        {
            GameObject go = m_All[t];
            go.SetActive(false);
            m_Storage.Add(go);
            m_All.Remove(t);
        }
    }
}
