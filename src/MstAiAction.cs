/*
 * The action a monster or pet is running (MonsterAI.m_AiAction). A byte, because the master
 * sends it to the copies in its AI change event (ParameterCode.nowAI).
 */
public enum MstAiAction : byte
{
    AiAct_Idle = 0,
    AiAct_Patrol = 1,
    AiAct_MoveTo = 2,
    AiAct_FollowAttack = 3,
    AiAct_StandAttack = 4,
    AiAct_Attack = 5,
    AiAct_LoseTarget = 6,
    AiAct_Following = 7,
    AiAct_RunAway = 8,
}
