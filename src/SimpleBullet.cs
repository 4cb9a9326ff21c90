/*
 * A shot fired by a monster or a player: it flies along its -right axis (the shooter turns that
 * axis toward the target) at speed until its life time ends. When it meets a living target of
 * the other side (players for a monster's shot, monsters for a player's), it deals its damage
 * to that one, and with a damage radius also to every other target within the radius of it;
 * then it goes back to the pool. A monster's shot hurts a player only on that player's own
 * client (Health.IsMasterPlayer), as a melee hit does.
 */
using UnityEngine;

public class SimpleBullet : MonoBehaviour
{
    const int m_playerLayer = 1 << 8;
    const int m_monsterLayer = 1 << 9;

    public GameObject m_Shooter;
    /// <summary>The shooter's attack range.</summary>
    public float dist;
    /// <summary>Attack element of the damage (AttackType).</summary>
    public int bulletType = 1;
    public float damageValue;
    public float lifeTime = 3f;
    public bool IsPlayerBullet;
    public Transform Target;
    /// <summary>Target shape (TargetsFindLogic.LogicID); 3 is one target on the line.</summary>
    public int rangeType;
    /// <summary>Splash radius around the first target hit; 0 hits that one alone.</summary>
    public float damageradiu;
    public int m_ShoujiEffectID;
    public float speed = 3.5f;
    public int m_curSkillID;
    /// <summary>Where the target stood when the shot was fired.</summary>
    public Vector3 StartPositon;
    /// <summary>Radius within which the shot meets a target.</summary>
    public float m_HitRadius = 0.5f;

    private bool m_Flying = false;
    private float m_EndTime;

    void OnEnable()
    {
        m_Flying = false;
    }

    void Update()
    {
        if (!m_Flying)
        {
            // Started here, not in OnEnable: the shooter sets the values after taking the shot
            // from the pool.
            m_Flying = true;
            m_EndTime = Time.time + lifeTime;
        }
        if (Time.time >= m_EndTime)
        {
            ObjectPool.poolHandle.DestroyObject(gameObject);
            return;
        }
        Vector3 dir = -transform.right;
        transform.position += dir * speed * Time.deltaTime;

        int mask = IsPlayerBullet ? m_monsterLayer : m_playerLayer;
        Health first = null;
        foreach (Collider col in Physics.OverlapSphere(transform.position, m_HitRadius, mask))
        {
            Health h = col.gameObject.GetComponent<Health>();
            if (h != null && h.health > 0 && col.gameObject != m_Shooter)
            {
                first = h;
                break;
            }
        }
        if (first == null)
        {
            return;
        }
        Hit(first, dir);
        if (damageradiu > 0f)
        {
            foreach (Collider col in Physics.OverlapSphere(first.transform.position, damageradiu, mask))
            {
                Health h = col.gameObject.GetComponent<Health>();
                if (h != null && h != first && h.health > 0 && col.gameObject != m_Shooter)
                {
                    Hit(h, dir);
                }
            }
        }
        ObjectPool.poolHandle.DestroyObject(gameObject);
    }

    private void Hit(Health h, Vector3 dir)
    {
        if (!IsPlayerBullet && h.m_IsPlayer && !h.IsMasterPlayer())
        {
            return;
        }
        h.m_Attacker = m_Shooter;
        int damage = (int)damageValue;
        if (damage <= 0)
        {
            damage = 1;
        }
        h.OnDamage(damage, dir, m_ShoujiEffectID, h.GetBeAttackType(), 0, 0, 0);
    }
}
