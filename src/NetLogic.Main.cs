/*
 * The requests of the main screen and the smaller screens (map entered, server reward screen, guided screens, wing
 * fashion, other players, mail, stamina, branch missions, month card, invites) and the handlers of
 * their replies and of the server's pushes of main-screen state. Every handler runs on the main
 * thread (Game.Service); it fills its manager's state and queues the manager's game event. A reply
 * whose return code is not 0 turns the hourglass off and shows its debug message as a tip key.
 *
 * Replies (keys are parameter keys; numbers in any numeric type; "optional" keys may be left out):
 *   GET_MESSAGE: the mails as parallel arrays: 0 int[] ids; 1 int[] MailType; 2 string[] texts
 *     (value); 3 string[] contents; 4 int[] reward kinds (wardType); 5 int[] gift flags
 *     (SystemGift); 6 string[] icons; 7 long[] times (seconds since 1970 UTC). Replaces the mail
 *     box and queues Mail_Refresh (a failed reply queues it too, so the mail box shows again).
 *   GET_MESSAGE_WARD, DELETE_FIGHT_MAIL: nothing read; queue Mail_Refresh.
 *   OPEN_JIANGLI_UI: nothing read; asks for the activity list, whose reply opens the activity centre.
 *   GET_DAY_GAME_POINT (sent by NetLogic.Net.cs): 0 optional int the new stamina (game point 1).
 *     Queues Gift_GetGamePoint(true), or (false) when refused.
 *   BUY_GAME_POINT: 0 optional int the new stamina; 1 optional int the gems left.
 *   OPEN_BRANCH_MISSION_UI: 0 int completed missions; 1 int missions in progress. Queues
 *     BranchMission_OpenUI.
 *   OBTAIN_MONTH_CARD: 0 optional int days left. Today's reward is taken.
 *   PUBLISH_INVITE: nothing read; the hourly wait starts (PlayerPrefs "PublishTime").
 *   USE_INVITE_KEY: 0 int wardstatus; 1 int the invited reward's GiftStatus; 2 optional string
 *     the code used. Queues Exchange_Invite.
 *   BIND_PHONE: 0 string the phone; 1 optional int[] friends invited per tier. Queues
 *     Exchange_Phone.
 *   CHANGE_MAP_OK, GUID_UI_OPENED: nothing read.
 *   GET_WING_FASHION_INFO: 0 optional the worn fashion wing's item table (InvGameItem.GenerateNetItem's
 *     layout: 0 UID, 3 template id; 9 active, 10 end time, see NetLogic.ItemOf), worn as Hero's
 *     wingFashion (FashionManager.EquipFashion, which takes off the one worn before); absent: none
 *     worn, the one worn before is taken off.
 *   ASK_OTHER_PEOPLE_INFO: 0 the player's role table in the role list's keys (0 id, 1 name, 2 class,
 *     3 sex, 9 fight power, 35 dress models) and 17 weapon id, 18 wing model, 19 fashion wing
 *     model; optional 20 int[] its pet's skill item ids and 21 int[] their levels, by slot. Fills
 *     OtherRoleInfo and the pet skills (TargetFrame, OtherPetInfoFrame) and opens the profile
 *     screen (ID_HOLY_GRAIL_FRAME) with the target screen beside it.
 * Server events (pushed whenever the state changes):
 *   MAIL_NOTICE: 0 int new mails. Sets MailBoxManager.NewMail.
 *   GIFT_STATE: 0 optional bool the day's stamina can be taken; 1 optional int the gem gift's
 *     GiftStatus. Queues Gift_Refresh.
 *   PAY_GIFT_STATE: 0 optional int the first-pay GiftStatus (queues PayGift_FirstPay); 1 optional
 *     bool a pay gift can be taken (glow), 2 optional bool the pay-gift offer is on (queue
 *     PayGift_Refresh).
 *   VIP_GIFT_STATE: 0 int[] the GiftStatus of each VIP level's gift.
 *   BRANCH_MISSION_STATE: 0 int completed; 1 int in progress. Queues BranchMission_Refresh.
 *   GAMBLE_STATE: 0 bool open. Queues Gamble_Refresh.
 *   EXCHANGE_STATE: 0 optional bool treasure event on and 1 optional int its seconds left (queue
 *     Exchange_Treasure); 2 optional bool ask for the rating; 3 optional int the day's gold
 *     exchanges, Hero.ExchangeTime (queues Exchange_First); 4 optional, any value: the login gift
 *     arrived (queues Exchange_LoginGift).
 *   INVITE_INFO: 0 string own code; 1 int wardstatus; 2 int the invited reward's GiftStatus;
 *     3 optional string the code used; 4 optional string the phone; 5 optional int[] friends
 *     invited per phone tier. Queues Exchange_Invite.
 *   MONTH_CARD_STATE: 0 bool a card is bought; 1 bool today's reward can be taken; 2 int days left.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using LocalTimeAdjustment;
using UnityEngine;
using GamePfls;

public static partial class NetOpCode
{
    public const byte GET_MESSAGE = 10;
    public const byte GET_MESSAGE_WARD = 11;
    public const byte DELETE_FIGHT_MAIL = 12;
    public const byte CHANGE_MAP_OK = 13;
    public const byte OPEN_JIANGLI_UI = 14;
    public const byte GET_WING_FASHION_INFO = 15;
    public const byte GUID_UI_OPENED = 16;
    public const byte ASK_OTHER_PEOPLE_INFO = 17;
    public const byte BUY_GAME_POINT = 18;
    public const byte OPEN_BRANCH_MISSION_UI = 19;
    public const byte OBTAIN_MONTH_CARD = 20;
    public const byte PUBLISH_INVITE = 21;
    public const byte USE_INVITE_KEY = 22;
    public const byte BIND_PHONE = 23;
}

public static partial class NetEventCode
{
    public const byte MAIL_NOTICE = 10;
    public const byte GIFT_STATE = 11;
    public const byte PAY_GIFT_STATE = 12;
    public const byte VIP_GIFT_STATE = 13;
    public const byte BRANCH_MISSION_STATE = 14;
    public const byte GAMBLE_STATE = 15;
    public const byte EXCHANGE_STATE = 16;
    public const byte INVITE_INFO = 17;
    public const byte MONTH_CARD_STATE = 18;
}

public partial class NetLogic
{
    /// <summary>A reply that only tells whether the request went through.</summary>
    private static void OnPlainReply(OperationResponse response)
    {
        ReplyOk(response);
    }

    #region Requests
    /// <summary>Tells the server the map is loaded (key 0 the copy id, 0 in the city).</summary>
    public bool ChangeMapOk(int copyID)
    {
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        op.Add((byte)0, copyID);
        return Send(NetOpCode.CHANGE_MAP_OK, op);
    }

    /// <summary>Asks to open the server's reward screen (the main screen's day button).</summary>
    public bool OpenJiangLiUI()
    {
        return Send(NetOpCode.OPEN_JIANGLI_UI, null);
    }

    /// <summary>Asks for the hero's wing fashions (the role screen shows them).</summary>
    public bool GetWingFashionInfo()
    {
        return Send(NetOpCode.GET_WING_FASHION_INFO, null);
    }

    /// <summary>Reports that a guided screen was opened (key 0 the GuidUIType).</summary>
    public bool GetIfGuidUIOpened(GuidUIType type)
    {
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        op.Add((byte)0, (byte)type);
        return Send(NetOpCode.GUID_UI_OPENED, op);
    }

    /// <summary>Asks for another player's information by role name (key 0).</summary>
    public bool AskOtherPeopleInfo(string roleName)
    {
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        op.Add((byte)0, roleName != null ? roleName : string.Empty);
        return Send(NetOpCode.ASK_OTHER_PEOPLE_INFO, op);
    }

    /// <summary>Asks for the hero's mails.</summary>
    public bool GetMessage()
    {
        return Send(NetOpCode.GET_MESSAGE, null);
    }

    /// <summary>Takes a mail's reward; the server deletes the mail (key 0 the mail id).</summary>
    public bool GetMessageWard(int mailID)
    {
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        op.Add((byte)0, mailID);
        return Send(NetOpCode.GET_MESSAGE_WARD, op);
    }

    /// <summary>Deletes every fight mail of the hero.</summary>
    public bool DeleteAllFightMail()
    {
        return Send(NetOpCode.DELETE_FIGHT_MAIL, null);
    }

    /// <summary>Buys one portion of stamina with gems.</summary>
    public bool BuyGamePoint()
    {
        return Send(NetOpCode.BUY_GAME_POINT, null);
    }

    /// <summary>Asks for the branch missions.</summary>
    public bool OpenBranchMissionUI()
    {
        return Send(NetOpCode.OPEN_BRANCH_MISSION_UI, null);
    }

    /// <summary>Takes today's month-card reward.</summary>
    public bool ObtainMonthCard()
    {
        return Send(NetOpCode.OBTAIN_MONTH_CARD, null);
    }

    /// <summary>Publishes the hero's invite code.</summary>
    public bool PublishInvite()
    {
        return Send(NetOpCode.PUBLISH_INVITE, null);
    }

    /// <summary>
    /// Uses a friend's invite code (key 0, empty for the claim of the code already used) with
    /// two numbers (keys 1 and 2).
    /// </summary>
    public bool UseInviteKey(string key, int type, int index)
    {
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        op.Add((byte)0, key != null ? key : string.Empty);
        op.Add((byte)1, type);
        op.Add((byte)2, index);
        return Send(NetOpCode.USE_INVITE_KEY, op);
    }

    /// <summary>Binds a phone number (key 0).</summary>
    public bool BindPhone(string num)
    {
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        op.Add((byte)0, num != null ? num : string.Empty);
        return Send(NetOpCode.BIND_PHONE, op);
    }
    #endregion

    #region Replies
    private static void OnGetMessageReply(OperationResponse response)
    {
        if (ReplyOk(response))
        {
            Dictionary<byte, object> p = response.Parameters;
            int[] ids = GetIntArray(p, 0);
            int[] types = GetIntArray(p, 1);
            string[] values = GetStringArray(p, 2);
            string[] contents = GetStringArray(p, 3);
            int[] wards = GetIntArray(p, 4);
            int[] gifts = GetIntArray(p, 5);
            string[] icons = GetStringArray(p, 6);
            long[] times = GetLongArray(p, 7);
            List<SingleMail> mails = new List<SingleMail>();
            for (int i = 0; i < ids.Length; i++)
            {
                SingleMail mail = new SingleMail();
                mail.mailID = ids[i];
                mail.type = (MailType)At(types, i, 0);
                mail.value = At(values, i, string.Empty);
                mail.mailContent = At(contents, i, string.Empty);
                mail.wardType = At(wards, i, 0);
                mail.SystemGift = At(gifts, i, 0);
                mail.Icon = At(icons, i, string.Empty);
                mail.time = DateTimeOffset.FromUnixTimeSeconds(At(times, i, 0L)).LocalDateTime;
                mails.Add(mail);
            }
            MailBoxManager.MyMailBoxManager.SetMails(mails);
        }
        Game.Instance.AddNewEvent(GameETypes.Mail_Refresh);
    }

    private static void OnMailChangedReply(OperationResponse response)
    {
        if (ReplyOk(response))
        {
            Game.Instance.AddNewEvent(GameETypes.Mail_Refresh);
        }
    }

    private static void OnOpenJiangLiReply(OperationResponse response)
    {
        if (ReplyOk(response))
        {
            ActivityManager.MyActivityManager.ApplyActivitiesInfo();
        }
    }

    private static void OnDayGamePointReply(OperationResponse response)
    {
        ShaLou(false);
        if (!ReplyOk(response))
        {
            Game.Instance.AddNewEvent(GameETypes.Gift_GetGamePoint, new object[] { false });
            return;
        }
        GiftManager.MyGiftManager.IsCanGetGP = false;
        if (Param(response.Parameters, 0) != null)
        {
            Hero.MyHero.AttrData.gamePoint[1] = GetInt(response.Parameters, 0, 0);
            Hero.RaiseAttrChanged(Hero.E_ATTR_DATA.MP);
        }
        Game.Instance.AddNewEvent(GameETypes.Gift_GetGamePoint, new object[] { true });
    }

    private static void OnBuyGamePointReply(OperationResponse response)
    {
        ShaLou(false);
        if (!ReplyOk(response))
        {
            return;
        }
        if (Param(response.Parameters, 1) != null)
        {
            Hero.MyHero.Gem = GetInt(response.Parameters, 1, Hero.MyHero.Gem);
        }
        if (Param(response.Parameters, 0) != null)
        {
            Hero.MyHero.AttrData.gamePoint[1] = GetInt(response.Parameters, 0, 0);
            Hero.RaiseAttrChanged(Hero.E_ATTR_DATA.MP);
        }
    }

    private static void OnOpenBranchMissionReply(OperationResponse response)
    {
        ShaLou(false);
        if (!ReplyOk(response))
        {
            return;
        }
        BranchMissionManager.MyManager.m_nCompletedMission = GetInt(response.Parameters, 0, 0);
        BranchMissionManager.MyManager.m_nDoingMission = GetInt(response.Parameters, 1, 0);
        Game.Instance.AddNewEvent(GameETypes.BranchMission_OpenUI);
    }

    private static void OnObtainMonthCardReply(OperationResponse response)
    {
        ShaLou(false);
        if (!ReplyOk(response))
        {
            return;
        }
        MonthCardManager card = MonthCardManager.Instance;
        card.iscanobtaincards = false;
        card.leftcards = GetInt(response.Parameters, 0, card.leftcards);
    }

    private static void OnPublishInviteReply(OperationResponse response)
    {
        if (ReplyOk(response))
        {
            PlayerPrefs.SetString("PublishTime", Localtimeadjustment.Now.ToString());
        }
    }

    private static void OnUseInviteKeyReply(OperationResponse response)
    {
        if (!ReplyOk(response))
        {
            return;
        }
        ExchangeManager exchange = ExchangeManager.MyExchangeManager;
        exchange.wardstatus = GetInt(response.Parameters, 0, exchange.wardstatus);
        exchange.m_BeInviteGift = (GiftStatus)GetInt(response.Parameters, 1, (int)exchange.m_BeInviteGift);
        exchange.useKey = GetString(response.Parameters, 2, exchange.useKey);
        Game.Instance.AddNewEvent(GameETypes.Exchange_Invite);
    }

    private static void OnWingFashionInfoReply(OperationResponse response)
    {
        if (ReplyOk(response))
        {
            InvGameItem worn = ItemOf(Param(response.Parameters, 0));
            InvGameItem old = Hero.MyHero.myRoleData.wingFashion;
            if (worn != null || old != null)
            {
                FashionManager.MyFashionManager.EquipFashion(worn ?? old, worn != null);
            }
        }
    }

    private static void OnOtherPeopleInfoReply(OperationResponse response)
    {
        ExitGames.Client.Photon.Hashtable role = Param(response.Parameters, 0) as ExitGames.Client.Photon.Hashtable;
        if (!ReplyOk(response) || role == null)
        {
            return;
        }
        OtherRoleInfo info = OtherRoleInfo.Instance;
        info.roleID = Convert.ToInt64(role[(byte)0]);
        info.name = Convert.ToString(role[(byte)1]);
        info.roleType = IntOf(role[(byte)2], 1);
        info.roleSex = IntOf(role[(byte)3], 0);
        info.nPow = IntOf(role[(byte)9], 0);
        info.DressingModels = new int[8];
        ReadModels(role[(byte)35] as ExitGames.Client.Photon.Hashtable, info.DressingModels);
        info.WeaponID = IntOf(role[(byte)17], 0);
        info.EquipModel_Wing = IntOf(role[(byte)18], 0);
        info.EquipModel_WingFashion = IntOf(role[(byte)19], 0);
        int[] petSkills = role[(byte)20] as int[];
        int[] petLevels = role[(byte)21] as int[];
        for (int i = 0; i < TargetFrame.PetSkillNum; i++)
        {
            InvGameItem skill = petSkills != null && i < petSkills.Length ? InvGameItem.NetCreateNewItem(petSkills[i], 0) : null;
            if (skill != null && skill.mPetSkill != null && petLevels != null && i < petLevels.Length)
            {
                skill.mPetSkill.m_nLevel = petLevels[i];
            }
            TargetFrame.PetSkills[i] = skill;
            OtherPetInfoFrame.PetSkills[i] = skill;
        }
        CommonUIManager.Instance.ShowUI(ID_FRAME.ID_HOLY_GRAIL_FRAME);
        CommonUIManager.Instance.ShowUI(ID_FRAME.ID_TARGET_FRAME, null, false);
    }

    private static void OnBindPhoneReply(OperationResponse response)
    {
        if (!ReplyOk(response))
        {
            return;
        }
        ExchangeManager exchange = ExchangeManager.MyExchangeManager;
        exchange.phone = GetString(response.Parameters, 0, exchange.phone);
        ReadCounts(response.Parameters, 1, exchange.m_nMobileInPlayer);
        Game.Instance.AddNewEvent(GameETypes.Exchange_Phone);
    }
    #endregion

    #region Server events
    private static void OnMailNoticeEvent(EventData eventData)
    {
        MailBoxManager.MyMailBoxManager.NewMail = GetInt(eventData.Parameters, 0, 0);
    }

    private static void OnGiftStateEvent(EventData eventData)
    {
        GiftManager gift = GiftManager.MyGiftManager;
        gift.IsCanGetGP = GetBool(eventData.Parameters, 0, gift.IsCanGetGP);
        gift.nGemGiftGet = (GiftStatus)GetInt(eventData.Parameters, 1, (int)gift.nGemGiftGet);
        Game.Instance.AddNewEvent(GameETypes.Gift_Refresh);
    }

    private static void OnPayGiftStateEvent(EventData eventData)
    {
        Dictionary<byte, object> p = eventData.Parameters;
        PayGiftManager pay = PayGiftManager.MyPayGiftManager;
        if (Param(p, 0) != null)
        {
            pay.m_FirstPayState = (GiftStatus)GetInt(p, 0, 0);
            Game.Instance.AddNewEvent(GameETypes.PayGift_FirstPay);
        }
        if (Param(p, 1) != null || Param(p, 2) != null)
        {
            pay.m_bShine = GetBool(p, 1, pay.m_bShine);
            pay.m_bshow = GetBool(p, 2, pay.m_bshow);
            Game.Instance.AddNewEvent(GameETypes.PayGift_Refresh);
        }
    }

    private static void OnVipGiftStateEvent(EventData eventData)
    {
        object[] states = GetArray(eventData.Parameters, 0);
        GiftStatus[] gifts = new GiftStatus[states.Length];
        for (int i = 0; i < states.Length; i++)
        {
            gifts[i] = (GiftStatus)Convert.ToInt32(states[i]);
        }
        VIPManager.MyVIPManager.m_VipGift = gifts;
    }

    private static void OnBranchMissionStateEvent(EventData eventData)
    {
        BranchMissionManager.MyManager.m_nCompletedMission = GetInt(eventData.Parameters, 0, 0);
        BranchMissionManager.MyManager.m_nDoingMission = GetInt(eventData.Parameters, 1, 0);
        Game.Instance.AddNewEvent(GameETypes.BranchMission_Refresh);
    }

    private static void OnGambleStateEvent(EventData eventData)
    {
        GambleManager.MyGambleManager.m_bOpen = GetBool(eventData.Parameters, 0, false);
        Game.Instance.AddNewEvent(GameETypes.Gamble_Refresh);
    }

    private static void OnExchangeStateEvent(EventData eventData)
    {
        Dictionary<byte, object> p = eventData.Parameters;
        ExchangeManager exchange = ExchangeManager.MyExchangeManager;
        if (Param(p, 0) != null || Param(p, 1) != null)
        {
            exchange.m_bTreasureGodOpen = GetBool(p, 0, exchange.m_bTreasureGodOpen);
            exchange.m_nTreasurLeftTime = GetInt(p, 1, exchange.m_nTreasurLeftTime);
            Game.Instance.AddNewEvent(GameETypes.Exchange_Treasure);
        }
        exchange.m_bShowPraiseUI = GetBool(p, 2, exchange.m_bShowPraiseUI);
        if (Param(p, 3) != null)
        {
            Hero.MyHero.ExchangeTime = GetInt(p, 3, 0);
            Game.Instance.AddNewEvent(GameETypes.Exchange_First);
        }
        if (Param(p, 4) != null)
        {
            Game.Instance.AddNewEvent(GameETypes.Exchange_LoginGift);
        }
    }

    private static void OnInviteInfoEvent(EventData eventData)
    {
        Dictionary<byte, object> p = eventData.Parameters;
        ExchangeManager exchange = ExchangeManager.MyExchangeManager;
        exchange.InviteCode = GetString(p, 0, exchange.InviteCode);
        exchange.wardstatus = GetInt(p, 1, exchange.wardstatus);
        exchange.m_BeInviteGift = (GiftStatus)GetInt(p, 2, (int)exchange.m_BeInviteGift);
        exchange.useKey = GetString(p, 3, exchange.useKey);
        exchange.phone = GetString(p, 4, exchange.phone);
        ReadCounts(p, 5, exchange.m_nMobileInPlayer);
        Game.Instance.AddNewEvent(GameETypes.Exchange_Invite);
    }

    private static void OnMonthCardStateEvent(EventData eventData)
    {
        Dictionary<byte, object> p = eventData.Parameters;
        MonthCardManager card = MonthCardManager.Instance;
        card.isbuycard = GetBool(p, 0, false);
        card.iscanobtaincards = GetBool(p, 1, false);
        card.leftcards = GetInt(p, 2, 0);
    }

    /// <summary>Copies an int[] parameter into counts, as far as both reach; absent: unchanged.</summary>
    private static void ReadCounts(Dictionary<byte, object> parameters, byte key, int[] counts)
    {
        int[] values = GetIntArray(parameters, key);
        Array.Copy(values, counts, Math.Min(values.Length, counts.Length));
    }
    #endregion
}
