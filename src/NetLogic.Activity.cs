/*
 * The activities' requests (activity list and gifts, rank list, wishing tree, collection
 * exchange, daily assistant, Facebook stamina gifts) and the handlers of their replies. Every
 * handler runs on the main thread (Game.Service). A reply whose return code is not 0 turns the
 * hourglass off and shows its debug message as a tip key when it has one.
 *
 * Replies (keys are parameter keys; "optional" keys may be left out):
 *   GET_DYNAMIC_ACTIVE_LIST: 0 int[] ids of the open activities; 1 object[] of byte[], the gift
 *     states (GiftStatus) of each; 2 int[] the count or score of each (m_TempValue[0]); 3 optional
 *     object[] of int[], the wishing-tree draws used of each (LotteryCount). Fills
 *     ActivityManager.m_Activities and queues Activity_OpenUI.
 *   GET_DYNAMIC_ACTIVE_REWARD: 0 int activity id; 1 int gift index; 2 optional byte new state
 *     (default Gift_Got); 3 optional int count. Queues Activity_RefreshActivity(id).
 *   COMMON_GET_UI_INFO: 0 byte UI_TYPE; 1 int activity id; 2 string[] player names of the rank.
 *   WISHING_TREE_ACTIVE: 0 byte draw type; 1 int score; 2 int gold draws used; 3 int[] prize ids
 *     (LuckyTree) of a ten-draw.
 *   ZIMU_COLLECT_ACTIVE: nothing read; the prize comes in the reply's gains (GainKey, NetLogic.cs).
 *   GET_ASSISTANT_INFO: 0 int[] task ids; 1 int[] their done counts; 2 byte[] the five reward
 *     states; 3 optional int the day's activity points. GET_ASSISTANT_AWARD: 0 byte tier; 1
 *     optional byte new state (default Gift_Got). GET_ACTIVE_COUNT (sent by NetLogic.Net.cs): 0 int
 *     the day's activity points.
 *   FACEBOOK_SEND_GIFT: 0 string the friend's Facebook id. FACEBOOK_STAMINA_GIFT: nothing read.
 *   GET_DAILY_REGISTER_INFO and GET_DAILY_REGISTER_GIFT: 0 int days signed this month; 1 optional
 *     byte today's gift state (default Gift_None).
 * Server event ACTIVITY_STATE (pushed after a month-card activity purchase, CostMoneyAndOther with
 * MsgID.MONEY2234321, or any change of an activity): 0 int activity id; 1 byte[] gift states;
 * 2 optional int count. Queues Activity_RefreshActivity(id).
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;
using Games.GlobeDefine;

public static partial class NetOpCode
{
    public const byte GET_DYNAMIC_ACTIVE_LIST = 60;
    public const byte GET_DYNAMIC_ACTIVE_REWARD = 61;
    public const byte COMMON_GET_UI_INFO = 62;
    public const byte WISHING_TREE_ACTIVE = 63;
    public const byte ZIMU_COLLECT_ACTIVE = 64;
    public const byte GET_ASSISTANT_INFO = 65;
    public const byte GET_ASSISTANT_AWARD = 66;
    public const byte FACEBOOK_SEND_GIFT = 67;
    public const byte FACEBOOK_STAMINA_GIFT = 68;
    public const byte GET_DAILY_REGISTER_INFO = 69;
    public const byte GET_DAILY_REGISTER_GIFT = 70;
}

public static partial class NetEventCode
{
    public const byte ACTIVITY_STATE = 60;
}

public partial class NetLogic
{
    #region Requests
    /// <summary>Asks for the open activities and their states.</summary>
    public bool GetDynamicAcitveList()
    {
        return Send(NetOpCode.GET_DYNAMIC_ACTIVE_LIST, null);
    }

    /// <summary>Claims gift index of activity id (key 0 id, key 1 index).</summary>
    public bool GetDynamicAcitveReward(int id, int index)
    {
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        op.Add((byte)0, id);
        op.Add((byte)1, index);
        return Send(NetOpCode.GET_DYNAMIC_ACTIVE_REWARD, op);
    }

    /// <summary>Asks for the data of a screen (key 0 UI_TYPE, key 1 activity id).</summary>
    public bool CommonGetUIInfoEvent(int type, int id)
    {
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        op.Add((byte)0, (byte)type);
        op.Add((byte)1, id);
        return Send(NetOpCode.COMMON_GET_UI_INFO, op);
    }

    /// <summary>
    /// Draws on the wishing tree (key 0 draw type: 0 gem, 1 gem ten-draw, 2 gold; key 1 activity id).
    /// </summary>
    public bool WishingTreeActive(int type, int id)
    {
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        op.Add((byte)0, (byte)type);
        op.Add((byte)1, id);
        return Send(NetOpCode.WISHING_TREE_ACTIVE, op);
    }

    /// <summary>
    /// Exchanges collected items for a prize (key 0 prize slot 1 or 2, key 1 activity id).
    /// </summary>
    public bool ZimucollentActive(int type, int id)
    {
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        op.Add((byte)0, (byte)type);
        op.Add((byte)1, id);
        return Send(NetOpCode.ZIMU_COLLECT_ACTIVE, op);
    }

    /// <summary>Asks for the daily assistant's task counts and reward states.</summary>
    public bool GetAssistantInfo()
    {
        return Send(NetOpCode.GET_ASSISTANT_INFO, null);
    }

    /// <summary>Claims a reward tier of the daily assistant (key 0 tier).</summary>
    public bool GetAssistantAward(int index)
    {
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        op.Add((byte)0, (byte)index);
        return Send(NetOpCode.GET_ASSISTANT_AWARD, op);
    }

    /// <summary>Tells the server a stamina gift went to a Facebook friend (key 0 Facebook id).</summary>
    public bool SendFacebookIDWhenSendGift(string facebookID)
    {
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        op.Add((byte)0, facebookID != null ? facebookID : string.Empty);
        return Send(NetOpCode.FACEBOOK_SEND_GIFT, op);
    }

    /// <summary>
    /// Accepts the stamina gifts of the requests queued for deletion (key 0 their request ids).
    /// </summary>
    public bool GetFacebookStaminaGift()
    {
        List<string> ids = new List<string>();
        foreach (FBRequest request in NorthernAmericaFriendInviteFrame.s_RequestListToDel)
        {
            ids.Add(request.RequestId != null ? request.RequestId : string.Empty);
        }
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        op.Add((byte)0, ids.ToArray());
        return Send(NetOpCode.FACEBOOK_STAMINA_GIFT, op);
    }
    /// <summary>Asks for the daily sign-in state.</summary>
    public bool GetDailyRegisterInfo()
    {
        return Send(NetOpCode.GET_DAILY_REGISTER_INFO, null);
    }

    /// <summary>Signs one day and claims its gift.</summary>
    public bool GetDailyRegisterGift()
    {
        return Send(NetOpCode.GET_DAILY_REGISTER_GIFT, null);
    }
    #endregion

    #region Replies
    /// <summary>Puts the states and count of a reply or event on an activity.</summary>
    private static void SetActivityState(SingleActivity sa, byte[] gifts, object count)
    {
        if (sa.m_GetGift != null)
        {
            for (int j = 0; j < sa.m_GetGift.Length; j++)
            {
                sa.m_GetGift[j] = gifts != null && j < gifts.Length ? (GiftStatus)gifts[j] : GiftStatus.Gift_None;
            }
        }
        if (count != null)
        {
            sa.m_TempValue[0] = Convert.ToInt32(count);
        }
    }

    private static void OnDynamicActiveListReply(OperationResponse response)
    {
        if (!ReplyOk(response))
        {
            return;
        }
        int[] ids = GetIntArray(response.Parameters, 0);
        object[] gifts = response[(byte)1] as object[];
        int[] values = response[(byte)2] as int[];
        object[] lottery = response[(byte)3] as object[];
        ActivityManager am = ActivityManager.MyActivityManager;
        am.UpdateActivities();
        for (int i = 0; i < ids.Length; i++)
        {
            SingleActivity sa;
            // Activities without a config row are left out: the list code reads their rows.
            if (!am.m_ActivitiesAll.TryGetValue(ids[i], out sa))
            {
                continue;
            }
            SetActivityState(sa, gifts != null && i < gifts.Length ? gifts[i] as byte[] : null,
                values != null && i < values.Length ? (object)values[i] : 0);
            int[] draws = lottery != null && i < lottery.Length ? lottery[i] as int[] : null;
            sa.LotteryCount = new int[3];
            if (draws != null)
            {
                Array.Copy(draws, sa.LotteryCount, Math.Min(draws.Length, 3));
            }
            am.m_Activities.Add(sa);
        }
        ShaLou(false);
        Game.Instance.AddNewEvent(GameETypes.Activity_OpenUI);
    }

    private static void OnDynamicActiveRewardReply(OperationResponse response)
    {
        if (!ReplyOk(response))
        {
            return;
        }
        int id = IntOf(response[(byte)0], -1);
        int index = IntOf(response[(byte)1], -1);
        SingleActivity sa;
        if (ActivityManager.MyActivityManager.m_ActivitiesAll.TryGetValue(id, out sa))
        {
            if (sa.m_GetGift != null && index >= 0 && index < sa.m_GetGift.Length)
            {
                sa.m_GetGift[index] = (GiftStatus)IntOf(response[(byte)2], (int)GiftStatus.Gift_Got);
            }
            if (response[(byte)3] != null)
            {
                sa.m_TempValue[0] = IntOf(response[(byte)3], 0);
            }
        }
        ShaLou(false);
        Game.Instance.AddNewEvent(GameETypes.Activity_RefreshActivity, new object[] { id });
    }

    private static void OnCommonUIInfoReply(OperationResponse response)
    {
        if (!ReplyOk(response))
        {
            return;
        }
        if (IntOf(response[(byte)0], -1) != (int)UI_TYPE.TYPE_SPECIAL_ACTIVITY_RANK)
        {
            return;
        }
        ActivityManager am = ActivityManager.MyActivityManager;
        string[] names = GetStringArray(response.Parameters, 2);
        for (int i = 0; i < am.playerName.Length; i++)
        {
            am.playerName[i] = i < names.Length ? names[i] : string.Empty;
        }
        if (am.onOpenPlayerListUI != null)
        {
            am.onOpenPlayerListUI();
        }
    }

    private static void OnWishingTreeReply(OperationResponse response)
    {
        if (!ReplyOk(response))
        {
            return;
        }
        ShaLou(false);
        WishingTreeFrame frame = WishingTreeFrame.MyWishingTreeFrame;
        if (frame == null || WishingTreeFrame.m_ac == null)
        {
            return;
        }
        byte type = (byte)IntOf(response[(byte)0], 0);
        int score = IntOf(response[(byte)1], 0);
        if (type == 1)
        {
            frame.onRefreshUITen(score, GetIntArray(response.Parameters, 3));
        }
        else
        {
            frame.onRefreshUI(type, IntOf(response[(byte)2], 0), score);
        }
    }

    private static void OnZimuCollectReply(OperationResponse response)
    {
        if (!ReplyOk(response))
        {
            return;
        }
        ShaLou(false);
        if (WordExchangeFrame.Instance != null)
        {
            WordExchangeFrame.Instance.RfreshExchange();
        }
    }

    private static void OnAssistantInfoReply(OperationResponse response)
    {
        if (!ReplyOk(response))
        {
            return;
        }
        AssistantManager.MyAssistantManager.OnAssistantInfo(response[(byte)0] as int[], response[(byte)1] as int[],
            response[(byte)2] as byte[], IntOf(response[(byte)3], -1));
    }

    private static void OnAssistantAwardReply(OperationResponse response)
    {
        if (!ReplyOk(response))
        {
            return;
        }
        AssistantManager.MyAssistantManager.OnAssistantAward(IntOf(response[(byte)0], -1),
            (GiftStatus)IntOf(response[(byte)1], (int)GiftStatus.Gift_Got));
    }

    private static void OnActiveCountReply(OperationResponse response)
    {
        if (!ReplyOk(response) || response[(byte)0] == null)
        {
            return;
        }
        AssistantManager.MyAssistantManager.OnActiveCount(IntOf(response[(byte)0], 0));
    }

    private static void OnFacebookSendGiftReply(OperationResponse response)
    {
        if (!ReplyOk(response))
        {
            return;
        }
        string facebookID = response[(byte)0] as string;
        if (!string.IsNullOrEmpty(facebookID) && !NorthernAmericaFriendInviteFrame.alreadySentGiftFaceBookIDList.Contains(facebookID))
        {
            NorthernAmericaFriendInviteFrame.alreadySentGiftFaceBookIDList.Add(facebookID);
        }
    }

    private static void OnFacebookStaminaGiftReply(OperationResponse response)
    {
        UINorthernAmericaFriendInviteElement.IsAccepting = false;
        if (!ReplyOk(response))
        {
            return;
        }
        ShaLou(false);
        foreach (FBRequest request in NorthernAmericaFriendInviteFrame.s_RequestListToDel)
        {
            NorthernAmericaFacebookManager.MyNorthernAmericaFacebookManager.requestList.Remove(request);
        }
        NorthernAmericaFriendInviteFrame.s_RequestListToDel.Clear();
    }

    private static void OnDailyRegisterReply(OperationResponse response)
    {
        if (!ReplyOk(response))
        {
            return;
        }
        ShaLou(false);
        DailyRegisterManager.MyManager.OnDailyRegisterInfo(IntOf(response[(byte)0], 0),
            (GiftStatus)IntOf(response[(byte)1], (int)GiftStatus.Gift_None));
    }

    private static void OnActivityStateEvent(EventData eventData)
    {
        int id = IntOf(eventData[(byte)0], -1);
        SingleActivity sa;
        if (ActivityManager.MyActivityManager.m_ActivitiesAll.TryGetValue(id, out sa))
        {
            SetActivityState(sa, eventData[(byte)1] as byte[], eventData[(byte)2]);
        }
        ShaLou(false);
        Game.Instance.AddNewEvent(GameETypes.Activity_RefreshActivity, new object[] { id });
    }
    #endregion
}
