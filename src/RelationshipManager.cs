/*
 * The player's relations: here the online members of the player's guild, which GuildManager
 * rebuilds from a member-list reply and announces through onRefreshGuildMember.
 */
using System.Collections.Generic;

public class RelationshipManager
{
    public delegate void VoidDelegate();

    private static RelationshipManager mInstance;

    public static RelationshipManager MyRelationshipManager
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new RelationshipManager();
            }
            return mInstance;
        }
    }

    public List<Friend> m_GuildOnLineMember = new List<Friend>();

    public VoidDelegate onRefreshGuildMember;
}
