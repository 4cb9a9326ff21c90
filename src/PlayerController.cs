/*
 * The controller of a player character in the scene. Every player is listed in m_AllPlayers
 * (monsters look for targets there) with its Health and RoleData. It holds the player's current
 * target (the monster the hero attacks), the follow slots of its pet and the pet out now, the
 * pet's re-summon times, the skill in use, and a launch by a monster's skill (BeHitFly). The
 * hero's own controller becomes Hero.m_Controller. Outside the city the hero fights by the keys:
 * Space strikes the enemies in a sector before him, 1 to 3 cast the skill of that slot on the
 * enemies around him; each first turns him to his target, the nearest enemy when he has none.
 * A target out of the strike's or the skill's reach is walked to first on his navigation agent;
 * the strike or skill goes off once he has come within reach.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public static List<PlayerController> m_AllPlayers = new List<PlayerController>();

    public Health m_MainHealth;
    public RoleData mRoleData;
    /// <summary>The object this player attacks (a monster), null for none.</summary>
    public GameObject Target;
    /// <summary>Follow slots of the pet, nearest first.</summary>
    public Transform[] PetPosition = new Transform[0];
    public bool m_Jump = false;
    /// <summary>The pet out now, null when none.</summary>
    public PetAI PetOutside;
    /// <summary>When the last pet came back, and when a pet may be called again.</summary>
    public float PetTime = 0f;
    public float PetCD = 0f;
    /// <summary>The skill in use (10603: a monster's basic attack).</summary>
    public int m_SkillId = 0;
    /// <summary>True once an arena fight's countdown has ended (OnBeginPK).</summary>
    public bool m_PKBegin = false;

    /// <summary>How far and how long a launch carries the player.</summary>
    public float m_HitFlyDistance = 2f;
    public float m_HitFlyTime = 0.5f;
    public bool m_IsHitFlying = false;
    private float m_HitFlyEnd = 0f;

    void Awake()
    {
        if (!m_AllPlayers.Contains(this))
        {
            m_AllPlayers.Add(this);
        }
        if (m_MainHealth == null)
        {
            m_MainHealth = GetComponent<Health>();
        }
        if (mRoleData == null)
        {
            mRoleData = GetComponent<RoleData>();
        }
    }

    void Start()
    {
        if (Hero.MyHero.heroObj == gameObject)
        {
            Hero.MyHero.m_Controller = this;
        }
    }

    void OnDestroy()
    {
        m_AllPlayers.Remove(this);
        if (Hero.MyHero.m_Controller == this)
        {
            Hero.MyHero.m_Controller = null;
        }
    }

    /// <summary>The reach of a strike and of a skill, and the cosine of the strike's half angle.</summary>
    public float m_AttackDist = 3f;
    public float m_SkillDist = 4f;
    public float m_AttackFan = 0.5f;

    /// <summary>True while the hero walks to his target to use m_WalkSlot (a slot as UseSkill takes it) there.</summary>
    private bool m_WalkToTarget = false;
    private int m_WalkSlot;

    void Update()
    {
        if (m_IsHitFlying && Time.time >= m_HitFlyEnd)
        {
            m_IsHitFlying = false;
        }
        if (Hero.MyHero.heroObj != gameObject || Hero.MyHero.InCity)
        {
            return;
        }
        if (m_WalkToTarget)
        {
            WalkToTarget();
        }
        if (Input.GetKeyDown(KeyCode.Space))
        {
            UseSkill(-1);
        }
        for (int i = 0; i < 3; i++)
        {
            if (Input.GetKeyDown(KeyCode.Alpha1 + i))
            {
                UseSkill(i);
            }
        }
    }

    /// <summary>
    /// Slot -1 strikes (a sector before the player), a skill slot casts its skill (a circle around
    /// him): each enemy in it takes the hero's attack less its defence, at least 1.
    /// </summary>
    public void UseSkill(int slot)
    {
        if (m_MainHealth.IsDead || ArenaManager.MyArenaManager.bcantmove)
        {
            return;
        }
        int enemies = skillLogicManager.Instance().GetEnimy_MaskLayerByPlayer(gameObject.layer);
        if (Target == null || !Target.activeInHierarchy || Target.GetComponent<Health>().IsDead)
        {
            Target = null;
            foreach (Collider c in Physics.OverlapSphere(transform.position, 50f, enemies))
            {
                Health h = c.GetComponent<Health>();
                if (h != null && !h.IsDead && (Target == null || Vector3.Distance(c.transform.position, transform.position) < Vector3.Distance(Target.transform.position, transform.position)))
                {
                    Target = c.gameObject;
                }
            }
        }
        float reach = slot < 0 ? m_AttackDist : m_SkillDist;
        m_WalkToTarget = false;
        if (Target != null)
        {
            if (Vector3.Distance(Target.transform.position, transform.position) > reach)
            {
                m_WalkToTarget = true;
                m_WalkSlot = slot;
                NavMeshAgent agent = GetComponent<NavMeshAgent>();
                agent.stoppingDistance = reach;
                agent.SetDestination(Target.transform.position);
                return;
            }
            transform.LookAt(new Vector3(Target.transform.position.x, transform.position.y, Target.transform.position.z));
        }
        TargetsFindLogic shape = slot < 0 ? (TargetsFindLogic)new Sector() : new Circle();
        shape.Init(enemies);
        m_SkillId = slot < 0 ? 0 : SkillManager.SlotSkill[slot];
        float reduce = SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_Damage_Reduce, 0);
        foreach (GameObject go in shape.Find(gameObject, 0, reach, m_AttackFan))
        {
            Health h = go.GetComponent<Health>();
            if (h == null || h.IsDead)
            {
                continue;
            }
            int damage = Hero.MyHero.AttrData.GetHeroAttack() - (int)(h.m_DefPhysic / reduce);
            h.m_Attacker = gameObject;
            h.OnDamage(damage > 0 ? damage : 1, go.transform.position - transform.position, 1, h.GetBeAttackType(), 0f, 0f, 0);
        }
    }

    /// <summary>
    /// One step of the walk to the target: the agent heads for where the target is now; once within
    /// reach he stops and uses the slot. A target that is gone or dead ends the walk.
    /// </summary>
    private void WalkToTarget()
    {
        NavMeshAgent agent = GetComponent<NavMeshAgent>();
        if (Target == null || !Target.activeInHierarchy || Target.GetComponent<Health>().IsDead)
        {
            m_WalkToTarget = false;
            agent.ResetPath();
            return;
        }
        if (Vector3.Distance(Target.transform.position, transform.position) > agent.stoppingDistance)
        {
            agent.SetDestination(Target.transform.position);
            return;
        }
        agent.ResetPath();
        UseSkill(m_WalkSlot);
    }

    public void SetSkillId(int skillId)
    {
        m_SkillId = skillId;
    }

    /// <summary>Launched by an attacker's skill: thrown m_HitFlyDistance away from it on the ground plane.</summary>
    public void BeHitFly(GameObject attacker)
    {
        if (attacker == null)
        {
            return;
        }
        Vector3 dir = transform.position - attacker.transform.position;
        dir.y = 0f;
        if (dir.sqrMagnitude > 0f)
        {
            transform.position += dir.normalized * m_HitFlyDistance;
        }
        m_IsHitFlying = true;
        m_HitFlyEnd = Time.time + m_HitFlyTime;
    }

    /// <summary>Invoked when the arena countdown ends: the fight starts, the opponents come to life.</summary>
    void OnBeginPK()
    {
        m_PKBegin = true;
        foreach (GameObject opponent in ArenaManager.MyArenaManager.RankOpponents)
        {
            opponent.SetActive(true);
        }
    }
}
