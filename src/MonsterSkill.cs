/*
 * One skill of a monster (MonsterAI.m_Skills): its weight in the random pick, the three clips
 * of its wind-up, held and tail phases, the bullet it fires and the hit values it deals.
 */
using UnityEngine;

[System.Serializable]
public class MonsterSkill
{
    public int m_SkId;
    /// <summary>Weight out of 100 in MonsterAI.PerformSkills; the rest of 100 is a basic attack.</summary>
    public int m_Rate;
    /// <summary>In the usable pool from the start; otherwise an event adds it (ActiveSkill).</summary>
    public bool m_AddAtOnce = true;
    public int m_AniId0 = -1;
    public int m_AniId1 = -1;
    public int m_AniId2 = -1;
    /// <summary>0 none; 1 a pooled bullet at m_PosBullet; 2 the child object m_Bullet shown while held; 3 a pooled bullet kept until the skill is cancelled.</summary>
    public int m_BulletType;
    public GameObject m_Bullet;
    public Transform m_PosBullet;
    /// <summary>Seconds of the held phase; 0 holds until SkillAni1End.</summary>
    public float m_HoldTime;
    /// <summary>Launches a player target (PlayerController.BeHitFly) before the damage.</summary>
    public bool m_HitFly;
    public int m_ShoujiEffectID;
    public int audioID;
    public int nHitEffectId = -1;
    public int nHitEffectId2 = -1;
}
