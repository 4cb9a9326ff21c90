/*
 * The AI kind of a monster (MonsterAI.m_AiType, the monster table's baseAiType): which event
 * handler MonsterAI.CheckEvent runs on each event tick.
 */
public enum MstAiType
{
    /// <summary>Looks for players in view, chases and attacks them, goes home when it loses them.</summary>
    Ai_ActiveAttack = 1,
    /// <summary>Never reacts; a boss with monster id 0 turns toward its target place.</summary>
    Ai_NoReaction = 2,
    /// <summary>As Ai_NoReaction, the target place being the hero's position.</summary>
    Ai_NoReaction_myself = 3,
    /// <summary>The goblin: flees when struck, then warns and disappears.</summary>
    Ai_GeBuLin = 4,
    /// <summary>Follows the transform given to FollowTarget.</summary>
    Ai_CanFollow = 5,
    /// <summary>Follows, and fights enemies that come into view on the way.</summary>
    Ai_FollowActive = 6,
}
