/*
 * One member of a multiplayer copy team (CopyManager.m_MultiPlayerList).
 */
public class MultiPlayerInfo
{
    public long m_nRoleID;
    public string m_Name = string.Empty;
    /// <summary>The member's class as text; it names the class icon sprite.</summary>
    public string m_szRoleType = string.Empty;
    public int m_nLevel;
    public MultipleStatus m_Status = MultipleStatus.MultipleStatus_None;
}
