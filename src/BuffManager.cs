/*
 * The buffs on a monster or player. AddBuff puts a buff of the buff table on it for the buff's
 * time (the same buff again renews the time); Update drops buffs whose time is over. The AI asks
 * CanDoActioon whether a limit forbids moving or attacking, and BuffFixValue for the extra of a
 * value such as the move speed.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuffManager : MonoBehaviour
{
    public class ActiveBuff
    {
        public BuffConfig config;
        public GameObject attacker;
        public int skillId;
        /// <summary>Time.time at which the buff ends; 0 never.</summary>
        public float endTime;
    }

    public List<ActiveBuff> m_Buffs = new List<ActiveBuff>();

    public void AddBuff(int id, GameObject attacker, int nSkillid)
    {
        BuffConfig config;
        if (!BuffConfig.dic.TryGetValue(id, out config))
        {
            return;
        }
        float end = config.m_Time > 0f ? Time.time + config.m_Time : 0f;
        foreach (ActiveBuff buff in m_Buffs)
        {
            if (buff.config.m_Id == id)
            {
                buff.attacker = attacker;
                buff.skillId = nSkillid;
                buff.endTime = end;
                return;
            }
        }
        ActiveBuff add = new ActiveBuff();
        add.config = config;
        add.attacker = attacker;
        add.skillId = nSkillid;
        add.endTime = end;
        m_Buffs.Add(add);
    }

    void Update()
    {
        m_Buffs.RemoveAll(b => b.endTime > 0f && Time.time >= b.endTime);
    }

    /// <summary>False when a limit buff forbids the action.</summary>
    public bool CanDoActioon(BUFF_LIMIT limit)
    {
        foreach (ActiveBuff buff in m_Buffs)
        {
            if (buff.config.m_Logic == BUFFLOGIC_ID.BUFFLOGIC_LIMIT || buff.config.m_Logic == BUFFLOGIC_ID.BUFFLOGIC_FIXLIMIT)
            {
                if ((buff.config.m_SubType & (int)limit) != 0)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// The extra that the fix-value buffs of this kind add to a base value: each buff's fixed
    /// value plus its percent of the base. Example: base 2.2 with a buff of 1.5 fixed gives 1.5.
    /// </summary>
    public float BuffFixValue(int fixType, float baseValue)
    {
        float extra = 0f;
        foreach (ActiveBuff buff in m_Buffs)
        {
            if (buff.config.m_Logic == BUFFLOGIC_ID.BUFFLOGIC_FIXVALUE && buff.config.m_SubType == fixType)
            {
                extra += buff.config.m_Value + baseValue * buff.config.m_Percent / 100f;
            }
        }
        return extra;
    }
}
