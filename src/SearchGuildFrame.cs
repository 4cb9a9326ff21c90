/*
 * The search-by-id screen: Search asks for the guild of the id typed in ip_GuildID as a search
 * (GuildManager.IsSearchGuild), and the reply's guild shows here (Refresh).
 */
using UnityEngine;

public class SearchGuildFrame : IFrame
{
    public static SearchGuildFrame Instance;

    public UIEventListener btn_Close;
    public UILabel lab_GuildName;
    public UILabel lab_GuildID;
    public UILabel lab_Chairman;
    public UILabel lab_Members;
    public UILabel lab_Purpose;
    public UIInput ip_GuildID;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    void Start()
    {
        CloseBy(btn_Close);
    }

    void OnSearch()
    {
        int id;
        if (int.TryParse(ip_GuildID.text, out id))
        {
            GuildManager.Instance.IsSearchGuild = true;
            GuildManager.Instance.GetGuildInfo(id);
        }
    }

    public void Refresh(Lite.Manager.GuildInfo info)
    {
        if (info == null)
        {
            return;
        }
        lab_GuildName.text = info.m_guildName;
        lab_GuildID.text = info.m_guildID.ToString();
        lab_Chairman.text = info.m_guildChairman;
        lab_Members.text = info.m_addPeople + "/" + info.m_peopleMax;
        lab_Purpose.text = info.m_announcement;
    }
}
