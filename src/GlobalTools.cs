/*
 * Shared hooks of the game: the hourglass (onShaLou), screen and marquee notices, chat lines,
 * monster and reconnect notices, and the client's error reports. Screens and managers raise or
 * subscribe to these delegates; GlobalTools itself only holds them and the chat record.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlobalTools
{
    public class chatInfor
    {
        public int channel;
        public string content = string.Empty;
        public string exInfor = string.Empty;
        public string exInfor2 = string.Empty;
        public string target = string.Empty;
    }

    public delegate void BoolDelegate(bool value);
    public delegate void FrameDelegate(ID_FRAME id);
    public delegate void VoidDelegate();
    public delegate void StringDelegate(string value);
    public delegate void ChatDelegate(chatInfor info);
    public delegate void MarqueeDelegate(MarqueeType type, int index, string text, float delay);
    public delegate void MonsterApearDelegate(Health health, string name, int level, int barNum);

    public static GlobalTools mInstance;

    public static GlobalTools Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new GlobalTools();
            }
            return mInstance;
        }
    }

    /// <summary>Raised by HideAll, after every screen is closed.</summary>
    public static VoidDelegate onHideUIAll;

    /// <summary>The hourglass: true while a request is waiting for its reply.</summary>
    public BoolDelegate onShaLou;
    public FrameDelegate onShowUI;
    public MarqueeDelegate OnMaquee;
    public MonsterApearDelegate OnMonsterApear;
    public BoolDelegate OnGameReconnect;
    public ChatDelegate OnChat;
    public ChatDelegate OnGuildChat;
    public VoidDelegate onRefreshInivteCode;
    public StringDelegate onRefreshPhoneFrame;

    public bool isEndBossAppear;

    public List<chatInfor> chatRecordList = new List<chatInfor>();
    public List<string> clientMessages = new List<string>();

    /// <summary>Records a chat line and hands it to the chat screen if one listens.</summary>
    public void ShowChat(chatInfor info)
    {
        chatRecordList.Add(info);
        if (OnChat != null)
        {
            OnChat(info);
        }
    }

    public void ShowGuildChatMessage(chatInfor info)
    {
        if (OnGuildChat != null)
        {
            OnGuildChat(info);
        }
    }

    /// <summary>Keeps a client-side error report for the server's log.</summary>
    public void ClientMessageCommit(string message)
    {
        clientMessages.Add(message);
        UTools.__LogError(message);
    }

    /// <summary>
    /// Whether a raised event is sent: in a network game every event leaves the client, whatever
    /// the scene, the event and the sender; otherwise none does.
    /// </summary>
    public bool CheckNeedToSend(SCENETYPE scene, byte eventId, bool master)
    {
        return Game.Instance.IsNetGame;
    }

    /// <summary>
    /// Gives an equipment item of a gift the extra attributes that the gift's config lists
    /// (GiftConfig ExAttrType with ExAttrNum), in place of its own. Other items, and items of an
    /// unknown gift or of a gift that lists none, are left as they are.
    /// </summary>
    public static void MakeItemExattr(InvGameItem item, int giftID)
    {
        GiftConfig gift;
        if (item == null || !GiftConfig.dic.TryGetValue(giftID, out gift) || gift.ExAttrType.Length == 0
            || !item.IsEquipment())
        {
            return;
        }
        List<ExtraAttr> attrs = new List<ExtraAttr>();
        for (int i = 0; i < gift.ExAttrType.Length && i < gift.ExAttrNum.Length; i++)
        {
            ExtraAttr attr = new ExtraAttr();
            attr.m_Index = (ItemAddAttr)gift.ExAttrType[i];
            attr.m_Attr = gift.ExAttrNum[i];
            attrs.Add(attr);
        }
        item.m_ExAttr = attrs;
    }

    /// <summary>
    /// A hidden part of the client's signature; it stays empty.
    /// </summary>
    public string a9ng761jal0()
    {
        return string.Empty;
    }
}
