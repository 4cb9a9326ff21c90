/*
 * Plays a character's clips by index (AniSets) on its Animation, at the clip's speed times a
 * rate. It stands in for the clips' own events too: each set lists messages sent at given times
 * of the clip (attack hit, clip end ...), which reach the character's scripts by name
 * (SendMessageUpwards), as the engine's animation events do. A looping clip sends them each
 * round, a clip played once sends them once and then holds.
 */
using UnityEngine;

public class PlayerAnimation : MonoBehaviour
{
    [System.Serializable]
    public class AniEvent
    {
        /// <summary>Seconds into the clip at its own speed.</summary>
        public float time;
        public string functionName;
    }

    [System.Serializable]
    public class AniSet
    {
        public string m_AniName = string.Empty;
        public bool bLoop = true;
        public float fSpeed = 1f;
        /// <summary>Length in seconds at speed 1.</summary>
        public float fLength = 1f;
        /// <summary>Speed of the body's lunge during this clip (MonsterAI.MonsterAttackWalkStart).</summary>
        public float fWalkSpeedFactor = 0f;
        public AniEvent[] m_Events = new AniEvent[0];
        public EffectSet[] m_EffectSets = new EffectSet[0];
    }

    public AniSet[] AniSets = new AniSet[0];

    private int m_CurAniId = -1;
    private float m_SpeedRate = 1f;
    private float m_Time = 0f;
    private bool m_Playing = false;
    private Animation m_Animation;

    private Animation Anim
    {
        get
        {
            if (m_Animation == null)
            {
                m_Animation = GetComponentInChildren<Animation>();
            }
            return m_Animation;
        }
    }

    /// <summary>
    /// Switches to clip nId at speedrate. The current clip is only restarted when bStop or bReset
    /// asks it; another clip always starts from its beginning.
    /// </summary>
    public void SetAniState(int nId, bool bStop, bool bReset, float speedrate)
    {
        if (nId < 0 || nId >= AniSets.Length || AniSets[nId] == null)
        {
            return;
        }
        bool restart = nId != m_CurAniId || bStop || bReset || !m_Playing;
        m_CurAniId = nId;
        m_SpeedRate = speedrate;
        AniSet set = AniSets[nId];
        if (restart)
        {
            m_Time = 0f;
            m_Playing = true;
        }
        Animation anim = Anim;
        if (anim != null && !string.IsNullOrEmpty(set.m_AniName))
        {
            AnimationState state = anim[set.m_AniName];
            state.speed = set.fSpeed * speedrate;
            state.wrapMode = set.bLoop ? WrapMode.Loop : WrapMode.Once;
            if (restart)
            {
                anim.Play(set.m_AniName);
            }
        }
    }

    /// <summary>Changes the speed rate of clip nId when it is the one playing.</summary>
    public void UpdateAniSpeed(int nId, float speedrate)
    {
        if (nId != m_CurAniId || nId < 0 || nId >= AniSets.Length)
        {
            return;
        }
        m_SpeedRate = speedrate;
        Animation anim = Anim;
        if (anim != null && !string.IsNullOrEmpty(AniSets[nId].m_AniName))
        {
            anim[AniSets[nId].m_AniName].speed = AniSets[nId].fSpeed * speedrate;
        }
    }

    public void Stop()
    {
        m_Playing = false;
        if (Anim != null)
        {
            Anim.Stop();
        }
    }

    /// <summary>The lunge speed of the clip set last, 0 without one.</summary>
    public float GetLastAniWalkSpeedFactor()
    {
        if (m_CurAniId < 0 || m_CurAniId >= AniSets.Length)
        {
            return 0f;
        }
        return AniSets[m_CurAniId].fWalkSpeedFactor;
    }

    /// <summary>The effect set with this id in any clip, null without one.</summary>
    public EffectSet GetEffectSetById(int id)
    {
        foreach (AniSet set in AniSets)
        {
            if (set == null || set.m_EffectSets == null)
            {
                continue;
            }
            foreach (EffectSet eff in set.m_EffectSets)
            {
                if (eff != null && eff.m_Id == id)
                {
                    return eff;
                }
            }
        }
        return null;
    }

    void Update()
    {
        if (!m_Playing || m_CurAniId < 0 || m_CurAniId >= AniSets.Length)
        {
            return;
        }
        AniSet set = AniSets[m_CurAniId];
        int aniId = m_CurAniId;
        float prev = m_Time;
        m_Time += Time.deltaTime * set.fSpeed * m_SpeedRate;
        if (set.m_Events != null)
        {
            foreach (AniEvent ev in set.m_Events)
            {
                if (ev != null && ev.time >= prev && ev.time < m_Time && !string.IsNullOrEmpty(ev.functionName))
                {
                    SendMessageUpwards(ev.functionName, null, SendMessageOptions.DontRequireReceiver);
                    // A message that switched or restarted the clip ends this clip's round.
                    if (aniId != m_CurAniId || m_Time < prev || !m_Playing)
                    {
                        return;
                    }
                }
            }
        }
        if (m_Time >= set.fLength)
        {
            if (set.bLoop && set.fLength > 0f)
            {
                m_Time -= set.fLength * Mathf.Floor(m_Time / set.fLength);
            }
            else
            {
                m_Playing = false;
            }
        }
    }
}
