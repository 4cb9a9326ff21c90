/*
 * Codes of the events that a networked copy's master monster raises to the other players of the
 * room (MonsterAI's NetSend* methods); NetLogic.Combat.cs applies them on the copies. They share
 * one space with NetEventCode and take the combat range 150-159.
 */
public static class NetEventType
{
    /// <summary>A clip change other than stand, move, run, hurt and die: monsterId, nowAni.</summary>
    public const byte LOGIC_MONSTER_ANI_ACT_CHANGE = 150;
    /// <summary>A new AI action: monsterId, nowAI, playerId of the target (-1 none).</summary>
    public const byte LOGIC_SERVER_MONSTER_AI_CHANGE = 151;
    /// <summary>A new patrol point: monsterId, patrol_new_pos (x, z).</summary>
    public const byte LOGIC_MONSTER_PATROL_CHANGE = 152;
    /// <summary>The agent stopped: monsterId.</summary>
    public const byte LOGIC_SERVER_NAVAGENT_STOP = 153;
    /// <summary>A new agent destination: monsterId, nav_dest (x, z), nav_stopdis, nav_speed.</summary>
    public const byte LOGIC_SERVER_NAVAGENT_DEST_CHANGE = 154;
    /// <summary>A new target: monsterId, playerId (-1 none).</summary>
    public const byte LOGIC_SERVER_CHANGE_TARGET = 155;
    /// <summary>A skill of MonsterSkillAI starts: monsterId, nowAni (the skill's clip).</summary>
    public const byte LOGIC_MONSTER_SKILL = 156;
}
