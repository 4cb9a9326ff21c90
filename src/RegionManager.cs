/*
 * The scene's register of its monsters and pets by network id, one space of ids (Instance, set
 * while the object exists). Spawners add them; MonsterAI removes itself when it dies or is destroyed; the monster
 * sync events find their monster here.
 */
using System.Collections.Generic;
using UnityEngine;

public class RegionManager : MonoBehaviour
{
    public static RegionManager Instance;

    private Dictionary<int, MonsterAI> m_Monsters = new Dictionary<int, MonsterAI>();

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

    public void AddMonster(int id, MonsterAI ai)
    {
        m_Monsters[id] = ai;
    }

    public void RemoveMonster(int id)
    {
        m_Monsters.Remove(id);
    }

    /// <summary>A pet leaves the register as a monster does.</summary>
    public void RemovePet(int id)
    {
        m_Monsters.Remove(id);
    }

    /// <summary>The monster or pet with this id, else null.</summary>
    public MonsterAI GetMonster(int id)
    {
        MonsterAI ai;
        if (m_Monsters.TryGetValue(id, out ai) && ai != null)
        {
            return ai;
        }
        return null;
    }
}
