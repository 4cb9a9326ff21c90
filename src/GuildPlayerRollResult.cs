/*
 * One player's roll for a guild boss loot row (GuildManager.m_RollResult).
 */
public class GuildPlayerRollResult
{
}
