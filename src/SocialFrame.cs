/*
 * The chat screen; here its guild channel: each guild chat line (GlobalTools.OnGuildChat) becomes
 * one row of chatPannel_Guild. The first opening asks for the guild's chat record; GuildManager
 * clears the rows and replays its stored lines when the record arrives.
 */
using UnityEngine;

public class SocialFrame : IFrame
{
    public static SocialFrame Instance;

    public UIEventListener btn_Close;
    public UIListCreateChild chatPannel_Guild;

    void Awake()
    {
        Instance = this;
        GlobalTools.Instance.OnGuildChat += OnGuildChat;
    }

    void OnDestroy()
    {
        GlobalTools.Instance.OnGuildChat -= OnGuildChat;
        if (Instance == this)
        {
            Instance = null;
        }
    }

    void Start()
    {
        CloseBy(btn_Close);
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.SendGuild(Lite.Guild.GuildEventEnum.LoadGuildChatRecord);
        }
    }

    /// <summary>One row holding the line's text.</summary>
    private void OnGuildChat(GlobalTools.chatInfor info)
    {
        GameObject row = chatPannel_Guild.AddChild();
        UILabel label = row.GetComponent<UILabel>();
        if (label == null)
        {
            label = row.AddComponent<UILabel>();
        }
        label.text = info.content;
    }
}
