/*
 * A boss's skill rotation beside its MonsterAI: a skill is ready when its cooldown has passed
 * since the last one ended, or at once when the monster's health first falls to the trigger
 * fraction. DoSkillAI plays the next skill clip in turn (the clip's end event calls
 * MonsterAI.SkillAniEnd, which calls DoSkillEnd); in a networked copy the master first tells the
 * other players which skill starts.
 */
using UnityEngine;

public class MonsterSkillAI : MonoBehaviour
{
    /// <summary>The skills' clip ids, used in turn.</summary>
    public int[] m_SkillAniIds = new int[0];
    /// <summary>Seconds from the end of one skill to the next.</summary>
    public float m_SkillCD = 10f;
    /// <summary>Health fraction (0..1) at or below which a skill is ready at once, one time; 0 none.</summary>
    public float m_HealthTrigger = 0f;

    private int m_NextSkill = 0;
    private float m_ReadyTime = 0f;
    private bool m_Doing = false;
    private bool m_HealthTriggered = false;
    private bool m_HealthFired = false;
    private MonsterAI m_Ai;
    private Health m_Health;

    void Start()
    {
        m_Ai = GetComponent<MonsterAI>();
        m_Health = GetComponent<Health>();
        m_ReadyTime = Time.time + m_SkillCD;
    }

    public bool NextSkillReady()
    {
        if (m_Doing || m_SkillAniIds.Length == 0)
        {
            return false;
        }
        return m_HealthTriggered || Time.time >= m_ReadyTime;
    }

    /// <summary>The master of a networked copy tells the others which skill clip starts.</summary>
    public void SendMonsterSkillEvent()
    {
        if (m_Ai == null || m_SkillAniIds.Length == 0 || m_Ai.m_nMonsterID < 0)
        {
            return;
        }
        if (!Game.Instance.IsMultiCopy() || !m_Ai.m_bIsMasterMonster)
        {
            return;
        }
        RaiseEventData data = new RaiseEventData(NetEventType.LOGIC_MONSTER_SKILL, (byte)ExitGames.Client.Photon.Lite.ReceiverGroup.Others);
        data.HashData.Add((byte)ParameterCode.monsterId, (short)m_Ai.m_nMonsterID);
        data.HashData.Add((byte)ParameterCode.nowAni, (byte)m_SkillAniIds[m_NextSkill % m_SkillAniIds.Length]);
        EventDataQueue.Instance.EnRaiseData(data);
    }

    /// <summary>Plays the next skill's clip; false when there is none to play.</summary>
    public bool DoSkillAI()
    {
        if (m_Ai == null || m_SkillAniIds.Length == 0)
        {
            return false;
        }
        int aniId = m_SkillAniIds[m_NextSkill % m_SkillAniIds.Length];
        m_NextSkill = (m_NextSkill + 1) % m_SkillAniIds.Length;
        m_Doing = true;
        m_HealthTriggered = false;
        m_Ai.SetAnimationStateId(aniId, true);
        return true;
    }

    public void DoSkillEnd()
    {
        m_Doing = false;
        m_ReadyTime = Time.time + m_SkillCD;
    }

    /// <summary>Called on each hurt: arms the health trigger once the fraction is reached.</summary>
    public void TriggerHealthEvent()
    {
        if (m_HealthFired || m_HealthTrigger <= 0f || m_Health == null || m_Health.maxHealth <= 0)
        {
            return;
        }
        if ((float)m_Health.health / m_Health.maxHealth <= m_HealthTrigger)
        {
            m_HealthFired = true;
            m_HealthTriggered = true;
        }
    }
}
