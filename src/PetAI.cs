/*
 * A player's pet out in the scene: the pet object, its MonsterAI and its master. Made when the
 * pet is called, it registers with NetworkController, which ticks it: FixedUpdatePetAi sends the
 * pet after the master's living target; LateUpdatePetAi lets go of the pet once it has been
 * recalled (its death clears PetObj and m_Ai).
 */
using UnityEngine;

public class PetAI
{
    public PlayerController m_Master;
    public GameObject PetObj;
    public MonsterAI m_Ai;

    public PetAI(PlayerController master, GameObject petObj)
    {
        m_Master = master;
        PetObj = petObj;
        m_Ai = petObj != null ? petObj.GetComponent<MonsterAI>() : null;
        if (m_Ai != null)
        {
            m_Ai.m_bIsPet = true;
            m_Ai.m_Master = master;
        }
        if (master != null)
        {
            master.PetOutside = this;
        }
        NetworkController.AddPetAi(this);
    }

    public void FixedUpdatePetAi()
    {
        if (m_Ai == null || PetObj == null || m_Master == null || !PetObj.activeSelf)
        {
            return;
        }
        GameObject target = m_Master.Target;
        if (target == null || !target.activeSelf)
        {
            return;
        }
        Health health = target.GetComponent<Health>();
        if (health == null || health.health <= 0)
        {
            return;
        }
        if (m_Ai.GetTarget() != target.transform)
        {
            m_Ai.FollowAttack(target.transform);
        }
    }

    public void LateUpdatePetAi()
    {
        if (m_Ai == null || PetObj == null)
        {
            NetworkController.RemovePetAi(this);
        }
    }
}
