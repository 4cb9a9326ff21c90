/*
 * One castle defender (GetFangshouRoleList reply; GuildPKManager.m_GuardianInfo). Two entries of
 * the same player id are equal.
 */
public class PKPlayerInfo
{
    public long m_nPlayerID;
    public GuardType status;
    public string m_PlayerName = string.Empty;
    public int m_nPlayerLevel;
    public int m_nPlayerType;
    public int m_nSex;
    public int m_nFightPower;

    public override bool Equals(object obj)
    {
        PKPlayerInfo other = obj as PKPlayerInfo;
        return other != null && other.m_nPlayerID == m_nPlayerID;
    }

    public override int GetHashCode()
    {
        return m_nPlayerID.GetHashCode();
    }
}
