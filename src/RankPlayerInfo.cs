/*
 * One row of the arena hero ranking page (ArenaManager.m_RankChallengePlayer).
 */
public class RankPlayerInfo
{
    public int m_nPlayerRank;
    public string m_PlayerName = string.Empty;
    public int m_nPlayerScore;
}
