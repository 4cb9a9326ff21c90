/*
 * The hit points of a character or monster. OnDamage takes a hit: it plays the hit effect and
 * sound, lowers health, raises OnHurt, and for a monster makes its MonsterAI react (knockback,
 * faint, hurt clip, turn on the attacker); at 0 it raises OnDie and starts the monster's death.
 * The hero's own Health also shows its health on the hero (Hero.HP). Attackers read its
 * defences, dodge rate and hit kinds.
 */
using UnityEngine;

public class Health : MonoBehaviour
{
    public delegate void HealthEvent(Health h);

    public event HealthEvent OnHurt;
    public event HealthEvent OnDie;

    public int health = 100;
    public int maxHealth = 100;
    /// <summary>The last object that hit this one; attackers set it before OnDamage.</summary>
    public GameObject m_Attacker;
    public bool m_IsPlayer = false;
    /// <summary>A pet of the local hero (its own damage divisor).</summary>
    public bool m_IsMasterPet = false;
    public int MonsterLevel = 1;
    /// <summary>Chance to dodge, in 1/10000.</summary>
    public int m_Dodge = 0;
    /// <summary>Defence against each attack element (AttackType).</summary>
    public float m_DefPhysic = 0f;
    public float m_DefCold = 0f;
    public float m_DefFire = 0f;
    public float m_DefLight = 0f;
    public float m_DefPoison = 0f;
    /// <summary>The hit kinds shown for a normal and a critical hit on this object (1 is a dodge).</summary>
    public int m_BeAttackType = 2;
    public int m_CriticalBeAttackType = 3;

    /// <summary>The last hit taken: damage and kind.</summary>
    public int m_LastDamage = 0;
    public int m_LastAttackType = 0;

    private bool m_Dead = false;

    public bool IsDead
    {
        get { return m_Dead; }
    }

    /// <summary>True for the local hero, whose client works out the damage it takes.</summary>
    public bool IsMasterPlayer()
    {
        return m_IsPlayer && Hero.MyHero.heroObj == gameObject;
    }

    /// <summary>
    /// Rolls the dodge: true at m_Dodge in 10000. The attacker's level is passed along by the
    /// callers; the roll does not use it.
    /// </summary>
    public bool onDodge(int attackerLevel)
    {
        return m_Dodge > 0 && Random.Range(0, 10000) < m_Dodge;
    }

    /// <summary>The defence against one attack element; 0 for AttackType_NoDefence and unknown ones.</summary>
    public float GetDefence(int type)
    {
        switch ((AttackType)type)
        {
            case AttackType.AttackType_Physic:
                return m_DefPhysic;
            case AttackType.AttackType_Cold:
                return m_DefCold;
            case AttackType.AttackType_Fire:
                return m_DefFire;
            case AttackType.AttackType_Light:
                return m_DefLight;
            case AttackType.AttackType_Poison:
                return m_DefPoison;
        }
        return 0f;
    }

    public int GetBeAttackType()
    {
        return m_BeAttackType;
    }

    public int GetCriticalBeAttackType()
    {
        return m_CriticalBeAttackType;
    }

    /// <summary>
    /// Takes one hit. damage 0 (a dodge) only plays the effect and sound. forceBack pushes a
    /// monster back along hitDir, faintTime stuns it; both 0 do neither.
    /// </summary>
    public void OnDamage(int damage, Vector3 hitDir, int shoujiEffectId, int beAttackType, float forceBack, float faintTime, int audioId)
    {
        if (m_Dead)
        {
            return;
        }
        m_LastDamage = damage;
        m_LastAttackType = beAttackType;
        ShowHitEffect(shoujiEffectId);
        if (audioId > 0)
        {
            Hero.PlaySound(audioId);
        }
        if (damage <= 0)
        {
            return;
        }

        health -= damage;
        if (health < 0)
        {
            health = 0;
        }
        if (IsMasterPlayer())
        {
            Hero.MyHero.HP = health;
        }
        if (OnHurt != null)
        {
            OnHurt(this);
        }

        MonsterAI ai = GetComponent<MonsterAI>();
        if (health <= 0)
        {
            Die(ai);
            return;
        }
        if (ai != null)
        {
            if (forceBack > 0f)
            {
                ai.SetHurtMove(hitDir, forceBack);
                ai.BeginHurtMove();
            }
            if (faintTime > 0f)
            {
                ai.BeginFaint(faintTime);
            }
            ai.DoHurted();
            if (m_Attacker != null)
            {
                ai.OnAttack(m_Attacker.transform);
            }
        }
    }

    private void Die(MonsterAI ai)
    {
        m_Dead = true;
        health = 0;
        if (OnDie != null)
        {
            OnDie(this);
        }
        if (ai != null)
        {
            // Arms the death slide away from the attacker; the death itself starts on the AI's
            // next death tick.
            ai.ResetDieMoveForce(false);
            ai.DoDie();
        }
    }

    /// <summary>The goblin vanishes: no health left, and OnDie tells the bars and attackers.</summary>
    public void GeBuLinDie()
    {
        if (m_Dead)
        {
            return;
        }
        m_Dead = true;
        health = 0;
        if (OnDie != null)
        {
            OnDie(this);
        }
    }

    /// <summary>Back to full health, alive (a monster taken from the pool again).</summary>
    public void Revive()
    {
        m_Dead = false;
        health = maxHealth;
        m_Attacker = null;
        m_LastDamage = 0;
        m_LastAttackType = 0;
    }

    private void ShowHitEffect(int effectId)
    {
        SkillPrefabConfig config;
        if (effectId <= 0 || !SkillPrefabConfig.dic.TryGetValue(effectId, out config))
        {
            return;
        }
        ResourceManager.MyResMgr.AddRequest(config.m_Name, "Effect", OnHitEffectLoaded, null, true, true);
    }

    private void OnHitEffectLoaded(Object asset, object param)
    {
        GameObject prefab = asset as GameObject;
        if (prefab == null || this == null)
        {
            return;
        }
        GameObject effect = ObjectPool.poolHandle.CreateObject(prefab, transform.position, Quaternion.identity);
        if (effect.GetComponent<AutoDestroy>() == null)
        {
            effect.AddComponent<AutoDestroy>();
        }
    }
}
