/*
 * The challenge's round state (CopyManager.m_MonsterCreator): TurnBegin is set while a round is
 * being fought, from the round-start reply until the round-won event.
 */
public class MonsterCreator
{
    public bool TurnBegin;
}
