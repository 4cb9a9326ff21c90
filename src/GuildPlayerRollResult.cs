/*
 * One player's roll for a guild boss loot row (GuildManager.m_RollResult).
 */
public class GuildPlayerRollResult
{
    public string m_PlayerName = string.Empty;
    public int m_Point;
}
