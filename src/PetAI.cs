/*
 * A player's pet out in the scene (the master's PetOutside): the pet object, its MonsterAI and
 * its master. NetworkController ticks the pets registered with it: FixedUpdatePetAi sends the pet
 * after the master's living target; LateUpdatePetAi lets go of the pet once it has been recalled
 * (its death clears PetObj and m_Ai).
 */
using UnityEngine;

public class PetAI
{
    public PlayerController m_Master;
    public GameObject PetObj;
    public MonsterAI m_Ai;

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
