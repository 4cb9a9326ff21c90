/*
 * One hit effect of a monster (MonsterAI.m_HitEffect), fired by MonsterAI.ShowHitEffect for its
 * id: an object of the monster switched on in place, or a prefab spawned from the pool at a
 * show point.
 */
using UnityEngine;

[System.Serializable]
public class KeyParticleInfo
{
    public int m_nId;
    /// <summary>True: m_preEffect is the monster's own object, activated; false: a prefab spawned.</summary>
    public bool m_IsObj;
    public GameObject m_preEffect;
    public Transform m_ShowPos;
}
