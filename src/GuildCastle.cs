/*
 * One castle of the guild war (GetGuildCastleList reply; GuildPKManager.m_Castles by id): its id,
 * the guild holding it (-1 for none) and that guild's name. Its shown name and icon follow from
 * its id (localization key "GuildCastleName<id>", sprite "GuildCastle<id>"). Two entries with the
 * same id are equal. Castle_HashTable and Castel_Caopture are the reply's keys of the gift status
 * and the war-time flag.
 */
public class GuildCastle
{
    public const byte Castle_HashTable = 106;
    public const byte Castel_Caopture = 107;

    public int m_nID;
    public int m_nGuildID = -1;
    public string m_GuildName = string.Empty;
    public bool m_bIsOpen = true;

    public string m_CastleName
    {
        get { return "GuildCastleName" + m_nID; }
    }

    public string m_CastleIcon
    {
        get { return "GuildCastle" + m_nID; }
    }

    public override bool Equals(object obj)
    {
        GuildCastle other = obj as GuildCastle;
        return other != null && other.m_nID == m_nID;
    }

    public override int GetHashCode()
    {
        return m_nID;
    }
}
