/*
 * The controller of a player character in the scene. Every player is listed in m_AllPlayers
 * (monsters look for targets there) with its Health and RoleData. It holds the player's current
 * target (the monster the hero attacks), the follow slots of its pet and the pet out now, the
 * pet's re-summon times, the skill in use, and a launch by a monster's skill (BeHitFly). The
 * hero's own controller becomes Hero.m_Controller.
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

    void Update()
    {
        if (m_IsHitFlying && Time.time >= m_HitFlyEnd)
        {
            m_IsHitFlying = false;
        }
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

    /// <summary>Invoked when the arena countdown ends: the fight starts.</summary>
    void OnBeginPK()
    {
        m_PKBegin = true;
    }
}
