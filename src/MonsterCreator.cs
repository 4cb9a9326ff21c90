/*
 * The copy's monsters (CopyManager.m_MonsterCreator). BeginTurn places the monsters that
 * CopyMonsterConfig lists for the copy on a ring around the scene's start point: each on its
 * prefab (MonsterPrefabConfig) with its MonsterConfig values, registered in RegionManager by a
 * running id, and announced (GlobalTools.OnMonsterApear) to the monsters' health bar. A monster
 * killed asks for its drop; when the last one falls the copy is reported cleared (status 4, with
 * the turn fought), and a copy without turns is left once every kill's drop has been answered and
 * picked up (DropFunction's tick calls CheckLeave). TurnBegin is set while a round is being fought,
 * from the round-start reply until the round-won event.
 */
using UnityEngine;

public class MonsterCreator
{
    public bool TurnBegin;

    /// <summary>How far from the start point the monsters stand.</summary>
    public float m_BornRadius = 6f;

    private int m_nCopyID;
    private int m_nNextID = 1;
    private int m_nAlive;

    /// <summary>Drops asked for whose answer (NetLogic.OnDropItemEvent) has not come yet.</summary>
    public int m_nDropsAwaited;

    /// <summary>Set once a copy without turns is cleared: it is left when its drops are in.</summary>
    public bool m_bLeaveWhenDropsIn;

    public void BeginTurn(int copyID)
    {
        TurnBegin = true;
        m_nCopyID = copyID;
        m_nAlive = 0;
        m_nDropsAwaited = 0;
        m_bLeaveWhenDropsIn = false;
        CopyMonsterInfo info;
        if (!CopyMonsterConfig.dic.TryGetValue(copyID, out info))
        {
            return;
        }
        int total = 0;
        foreach (int num in info.m_MonsterNum)
        {
            total += num;
        }
        for (int i = 0; i < info.m_MonsterID.Count && i < info.m_MonsterNum.Count; i++)
        {
            MonsterConfig config;
            MonsterPrefabConfig prefab;
            if (!MonsterConfig.dic.TryGetValue(info.m_MonsterID[i], out config) || !MonsterPrefabConfig.dic.TryGetValue(config.id, out prefab))
            {
                continue;
            }
            for (int j = 0; j < info.m_MonsterNum[i]; j++)
            {
                float angle = Mathf.PI * 2f * m_nAlive / total;
                Create(config, prefab, GameSceneManager.StartPoint + new Vector3(Mathf.Sin(angle), 0f, Mathf.Cos(angle)) * m_BornRadius);
            }
        }
    }

    private void Create(MonsterConfig config, MonsterPrefabConfig prefab, Vector3 pos)
    {
        MonsterAI ai = CreateBody(prefab.m_Name, pos, config.MaxHP);
        Health health = ai.GetComponent<Health>();
        health.MonsterLevel = config.level;
        health.m_Dodge = config.dodge;
        health.m_DefPhysic = config.defPhysic;
        health.m_DefCold = config.defIce;
        health.m_DefFire = config.defFire;
        health.m_DefLight = config.defThunder;
        health.m_DefPoison = config.defPoision;
        health.OnDie += OnMonsterDie;
        ai.m_MonsterType = config.id;
        ai.m_szName = config.name;
        ai.m_AiType = (MstAiType)config.baseAiType;
        ai.m_PatrolRange = config.patrolRange;
        ai.m_PatrolCD = config.Patrol;
        ai.m_PatrolRandCD = config.randomPatrol;
        ai.m_AttackPow = config.pow;
        ai.m_AttackRange = config.range;
        ai.m_ViewRang = config.viewRange;
        ai.m_AttackInterval = config.attackInterval;
        ai.m_AttackRandInterval = config.randomAttack;
        ai.m_AttackType = config.attackType;
        ai.maxMp = config.MaxMP;
        ai.HitRate = config.hitRate;
        ai.m_runSpeed = config.RunSpeed;
        ai.m_walkSpeed = config.WalkSpeed;
        ai.m_isBackWhenLoseTarget = config.backWhenLoseTarget != 0;
        ai.m_IsCallSupport = config.callSupport != 0;
        ai.m_BloodBarNum = config.BossBloodBarNum;
        // In a shared copy only the room's master decides the monsters; the others follow its events.
        ai.SetMasterMonster(!Game.Instance.IsMultiCopy() || MultiplayManager.Instance.IsMaster, m_nNextID);
        RegionManager.Instance.AddMonster(m_nNextID++, ai);
        m_nAlive++;
        ai.gameObject.SetActive(true);
        if (GlobalTools.Instance.OnMonsterApear != null)
        {
            GlobalTools.Instance.OnMonsterApear(health, ai.m_szName, config.level, config.BossBloodBarNum);
        }
    }

    /// <summary>
    /// A fighter on a prefab, not yet active: a monster-layer body with this HP, its clips (stand,
    /// move, run, attack, hurt, die) and its AI.
    /// </summary>
    public static MonsterAI CreateBody(string prefab, Vector3 pos, int maxHP)
    {
        GameObject go = (GameObject)Object.Instantiate(Resources.Load(prefab), pos, Quaternion.identity);
        go.SetActive(false);
        go.layer = 9;
        go.AddComponent<BoxCollider>();
        go.AddComponent<NavMeshAgent>();
        Health health = go.AddComponent<Health>();
        health.maxHealth = health.health = maxHP;
        go.AddComponent<PlayerAnimation>().AniSets = new PlayerAnimation.AniSet[]
        {
            Clip(1f), Clip(1f), Clip(1f), Clip(0.6f, "AttackTarget", 0.3f, "AttackAniEnd", 0.5f),
            Clip(0.5f, "HurtedAniEnd", 0.4f), Clip(1f, "DieAniEnd", 0.9f),
        };
        go.AddComponent<DestroyObject>();
        go.AddComponent<BuffManager>();
        MonsterAI ai = go.AddComponent<MonsterAI>();
        ai.m_AniIdStand = 0;
        ai.m_AniIdMove = 1;
        ai.m_AniIdRun = 2;
        ai.m_AniIdAttack = 3;
        ai.m_AniIdHurted = 4;
        ai.m_AniIdDie = 5;
        ai.m_PosBorn = new Vector2(pos.x, pos.z);
        return ai;
    }

    /// <summary>A clip of this length; one with events (name, time, ...) plays once.</summary>
    private static PlayerAnimation.AniSet Clip(float length, params object[] events)
    {
        PlayerAnimation.AniSet set = new PlayerAnimation.AniSet();
        set.fLength = length;
        set.bLoop = events.Length == 0;
        set.m_Events = new PlayerAnimation.AniEvent[events.Length / 2];
        for (int i = 0; i < set.m_Events.Length; i++)
        {
            set.m_Events[i] = new PlayerAnimation.AniEvent();
            set.m_Events[i].functionName = (string)events[i * 2];
            set.m_Events[i].time = (float)events[i * 2 + 1];
        }
        return set;
    }

    private void OnMonsterDie(Health health)
    {
        MonsterConfig config = MonsterConfig.dic[health.GetComponent<MonsterAI>().m_MonsterType];
        NetLogic.Instance.AskDropItem(config.DROPID, config.id, health.transform.position);
        m_nDropsAwaited++;
        m_nAlive--;
        if (m_nAlive > 0)
        {
            return;
        }
        CopyManager cm = CopyManager.MyCopyManager;
        NetLogic.Instance.UpdateCopyInfoStatus(m_nCopyID, 4, cm.m_nCurrentTurn);
        m_bLeaveWhenDropsIn = !cm.m_bIsInChallenge;
    }

    /// <summary>
    /// The cleared copy is left once no drop is awaited and none lies in it (dropsLying), so that
    /// the last kill's drop reaches the hero as every other kill's does.
    /// </summary>
    public void CheckLeave(bool dropsLying)
    {
        if (m_bLeaveWhenDropsIn && m_nDropsAwaited == 0 && !dropsLying)
        {
            m_bLeaveWhenDropsIn = false;
            Game.Instance.AddNewEvent(GameETypes.Copy_Leave, null);
        }
    }
}
