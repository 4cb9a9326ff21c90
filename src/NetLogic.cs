/*
 * The game's requests to the game server and the routing of its answers. NetLogic.Instance builds
 * each request and sends it on Game's peer: an operation (Send: OpCustom with an operation code
 * from NetOpCode and byte-keyed parameters) or a raised event (Raise: queued on EventDataQueue and
 * sent by Game's service step; codes in NetEventCode).
 *
 * The requests are grouped by the part of the game that makes them, one partial file each
 * (NetLogic.Main.cs: main screen, mail and the smaller screens; Guild, Activity, Challenge, Items,
 * Combat; Net: connection and login), with their operation codes in the same file as parts of
 * NetOpCode. The static constructor registers the handlers of every part's replies and events,
 * once, before NetLogic is first used.
 *
 * Game's peer listener hands every reply to OnOperationResponse, which calls the handler
 * registered for its operation code. Server events go through EventDataQueue to NetworkController,
 * then MultiplayManager.BoardcastSyncEvent, which calls the handler registered with RegisterEvent
 * for the event code. A handler fills its manager's state and queues its GameETypes event.
 *
 * Requests made by several parts (CostMoneyAndOther, AskDropItem) are here. Any reply or server
 * event that gives the hero items or money (gift and activity claims, draws, mail attachments,
 * store and mall buys, exchanges) carries them in the keys of GainKey, taken before its handler
 * runs (TakeGains).
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.Lite;
using LocalTimeAdjustment;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public partial class NetLogic
{
    public delegate void ResponseHandler(OperationResponse response);
    public delegate void ServerEventHandler(EventData eventData);

    private static NetLogic instance;

    private static Dictionary<byte, ResponseHandler> s_ResponseHandlers = new Dictionary<byte, ResponseHandler>();
    private static Dictionary<byte, ServerEventHandler> s_EventHandlers = new Dictionary<byte, ServerEventHandler>();

    /// <summary>Registers the handlers of the replies and the server events of every part.</summary>
    static NetLogic()
    {
        // connection and login (NetLogic.Net.cs)
        Register(NetOpCode.LOGIN, OnLoginReply);
        Register(NetOpCode.GET_ROLE_LIST, OnRoleListReply);
        Register(NetOpCode.ENTER_GAME, OnEnterGameReply);
        Register(NetOpCode.JOIN, OnJoinReply);
        Register(NetOpCode.SAVE_ROLE_INFO, OnSaveRoleReply);
        Register(NetOpCode.GET_SERVER_TIME, OnServerTimeReply);
        Register(NetOpCode.UPDATE_COPY_INFO_STATUS, OnPlainReply);
        // main screen, mail and the smaller screens (NetLogic.Main.cs)
        Register(NetOpCode.GET_MESSAGE, OnGetMessageReply);
        Register(NetOpCode.GET_MESSAGE_WARD, OnMailChangedReply);
        Register(NetOpCode.DELETE_FIGHT_MAIL, OnMailChangedReply);
        Register(NetOpCode.OPEN_JIANGLI_UI, OnOpenJiangLiReply);
        Register(NetOpCode.GET_DAY_GAME_POINT, OnDayGamePointReply);
        Register(NetOpCode.BUY_GAME_POINT, OnBuyGamePointReply);
        Register(NetOpCode.OPEN_BRANCH_MISSION_UI, OnOpenBranchMissionReply);
        Register(NetOpCode.OBTAIN_MONTH_CARD, OnObtainMonthCardReply);
        Register(NetOpCode.PUBLISH_INVITE, OnPublishInviteReply);
        Register(NetOpCode.USE_INVITE_KEY, OnUseInviteKeyReply);
        Register(NetOpCode.BIND_PHONE, OnBindPhoneReply);
        Register(NetOpCode.CHANGE_MAP_OK, OnPlainReply);
        Register(NetOpCode.GUID_UI_OPENED, OnPlainReply);
        Register(NetOpCode.GET_WING_FASHION_INFO, OnWingFashionInfoReply);
        Register(NetOpCode.ASK_OTHER_PEOPLE_INFO, OnOtherPeopleInfoReply);
        RegisterEvent(NetEventCode.MAIL_NOTICE, OnMailNoticeEvent);
        RegisterEvent(NetEventCode.GIFT_STATE, OnGiftStateEvent);
        RegisterEvent(NetEventCode.PAY_GIFT_STATE, OnPayGiftStateEvent);
        RegisterEvent(NetEventCode.VIP_GIFT_STATE, OnVipGiftStateEvent);
        RegisterEvent(NetEventCode.BRANCH_MISSION_STATE, OnBranchMissionStateEvent);
        RegisterEvent(NetEventCode.GAMBLE_STATE, OnGambleStateEvent);
        RegisterEvent(NetEventCode.EXCHANGE_STATE, OnExchangeStateEvent);
        RegisterEvent(NetEventCode.INVITE_INFO, OnInviteInfoEvent);
        RegisterEvent(NetEventCode.MONTH_CARD_STATE, OnMonthCardStateEvent);
        // guild (NetLogic.Guild.cs)
        Register(NetOpCode.GUILD, OnGuildReply);
        // activities (NetLogic.Activity.cs)
        Register(NetOpCode.GET_DYNAMIC_ACTIVE_LIST, OnDynamicActiveListReply);
        Register(NetOpCode.GET_DYNAMIC_ACTIVE_REWARD, OnDynamicActiveRewardReply);
        Register(NetOpCode.COMMON_GET_UI_INFO, OnCommonUIInfoReply);
        Register(NetOpCode.WISHING_TREE_ACTIVE, OnWishingTreeReply);
        Register(NetOpCode.ZIMU_COLLECT_ACTIVE, OnZimuCollectReply);
        Register(NetOpCode.GET_ASSISTANT_INFO, OnAssistantInfoReply);
        Register(NetOpCode.GET_ASSISTANT_AWARD, OnAssistantAwardReply);
        Register(NetOpCode.GET_ACTIVE_COUNT, OnActiveCountReply);
        Register(NetOpCode.FACEBOOK_SEND_GIFT, OnFacebookSendGiftReply);
        Register(NetOpCode.FACEBOOK_STAMINA_GIFT, OnFacebookStaminaGiftReply);
        Register(NetOpCode.GET_DAILY_REGISTER_INFO, OnDailyRegisterReply);
        Register(NetOpCode.GET_DAILY_REGISTER_GIFT, OnDailyRegisterReply);
        RegisterEvent(NetEventCode.ACTIVITY_STATE, OnActivityStateEvent);
        // copies, arena and bosses (NetLogic.Challenge.cs)
        Register(NetOpCode.CHALLENGE_INFO, OnChallengeInfoReply);
        Register(NetOpCode.CHALLENGE_START, OnChallengeStartReply);
        Register(NetOpCode.CHALLENGE_JUMP, OnChallengeJumpReply);
        Register(NetOpCode.CHALLENGE_MULTI_REWARD, OnChallengeMultiRewardReply);
        Register(NetOpCode.CHALLENGE_ROUND, OnChallengeRoundReply);
        Register(NetOpCode.MULTI_COPY_INFO, OnMultiCopyReply);
        Register(NetOpCode.MULTI_COPY_READY, OnMultiCopyReply);
        Register(NetOpCode.MULTI_COPY_DISMISS, OnMultiCopyLeftReply);
        Register(NetOpCode.MULTI_COPY_STOP_APPLY, OnMultiCopyLeftReply);
        Register(NetOpCode.RANK_LIST, OnRankListReply);
        Register(NetOpCode.PK_OPPONENTS_INFO, OnPkOpponentsReply);
        Register(NetOpCode.PK_REFRESH_BUFF, OnPkRefreshBuffReply);
        Register(NetOpCode.PK_LEAVE, OnPkLeaveReply);
        Register(NetOpCode.CHALLENGE_GIFT, OnChallengeGiftReply);
        Register(NetOpCode.ARENA_RANK_PAGE, OnArenaRankPageReply);
        Register(NetOpCode.HOLE_BATTLE_OPEN_UI, OnHoleBattleReply);
        Register(NetOpCode.HOLE_BATTLE_REFRESH, OnHoleBattleReply);
        Register(NetOpCode.HOLE_BATTLE_SHOW_ALL, OnHoleBattleReply);
        Register(NetOpCode.HOLE_BATTLE_TAKE, OnHoleBattleTakeReply);
        Register(NetOpCode.HOLE_BATTLE_GIVE_UP, OnHoleBattleReply);
        Register(NetOpCode.HOLE_BATTLE_GET_WARD, OnHoleBattleReply);
        Register(NetOpCode.WORLD_BOSS_LAST_RANK, OnLastBossRankReply);
        Register(NetOpCode.WORLD_BOSS_RANK_WARD, OnBossRankWardReply);
        Register(NetOpCode.WORLD_COPY_INFO, OnWorldCopyInfoReply);
        Register(NetOpCode.ENTER_BOSS_ROOM, OnEnterBossRoomReply);
        Register(NetOpCode.SIDEKICK_LIST, OnSidekickListReply);
        RegisterEvent(NetEventCode.CHALLENGE_ROUND_WIN, OnChallengeRoundWinEvent);
        RegisterEvent(NetEventCode.MULTI_COPY_READY_CHECK, OnMultiCopyReadyCheckEvent);
        RegisterEvent(NetEventCode.HOLE_BATTLE_BUY_ROB, OnHoleBattleBuyRobEvent);
        RegisterEvent(NetEventCode.WORLD_BOSS_BUFF, OnWorldBossBuffEvent);
        RegisterEvent(NetEventCode.MULTI_COPY_START, OnMultiCopyStartEvent);
        // items, skills and wings (NetLogic.Items.cs)
        Register(NetOpCode.SKILL_OPERATE, OnSkillOperateReply);
        RegisterEvent(NetEventCode.SKILL_OPERATE_RESULT, OnSkillOperateEvent);
        RegisterEvent(NetEventCode.ADD_SOCKET_RESULT, OnAddSocketEvent);
        Register(NetOpCode.WING_OPERATE, OnWingOperateReply);
        Register(NetOpCode.ONE_KEY_SELL, OnOneKeySellReply);
        Register(NetOpCode.EQUIP_FASHION, OnEquipFashionReply);
        Register(NetOpCode.ITEM_UPGRADE, OnItemUpgradeReply);
        Register(NetOpCode.OPEN_SEAL_SLOT, OnOpenSealSlotReply);
        Register(NetOpCode.USE_CHEST, OnUseChestReply);
        Register(NetOpCode.BUY_CHEST, OnBuyChestReply);
        Register(NetOpCode.OPEN_PET_UI, OnOpenPetUIReply);
        Register(NetOpCode.GET_ACTIVE_SOUL_CIRCLE, OnActiveSoulCircleReply);
        // combat (NetLogic.Combat.cs)
        Register(NetOpCode.GET_TOP_LIST, OnGetTopList);
        RegisterMonsterEvent(NetEventType.LOGIC_MONSTER_ANI_ACT_CHANGE, OnMonsterClipChange);
        RegisterMonsterEvent(NetEventType.LOGIC_MONSTER_SKILL, OnMonsterSkill);
        RegisterMonsterEvent(NetEventType.LOGIC_SERVER_MONSTER_AI_CHANGE, OnMonsterAIChange);
        RegisterMonsterEvent(NetEventType.LOGIC_MONSTER_PATROL_CHANGE, OnMonsterPatrolChange);
        RegisterMonsterEvent(NetEventType.LOGIC_SERVER_NAVAGENT_STOP, OnMonsterNavStop);
        RegisterMonsterEvent(NetEventType.LOGIC_SERVER_NAVAGENT_DEST_CHANGE, OnMonsterDestChange);
        RegisterMonsterEvent(NetEventType.LOGIC_SERVER_CHANGE_TARGET, OnMonsterTargetChange);
        RegisterEvent(NetEventCode.ASK_DROP_ITEM, OnDropItemEvent);
        RegisterEvent(NetEventCode.GET_ITEM, OnGetItemEvent);
    }

    public static NetLogic Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new NetLogic();
            }
            return instance;
        }
    }

    /// <summary>
    /// Sets the handler of the replies to one operation code; a second registration of the same
    /// code replaces the first.
    /// </summary>
    public static void Register(byte opCode, ResponseHandler handler)
    {
        s_ResponseHandlers[opCode] = handler;
    }

    /// <summary>Sets the handler of the server's events of one code.</summary>
    public static void RegisterEvent(byte eventCode, ServerEventHandler handler)
    {
        s_EventHandlers[eventCode] = handler;
    }

    /// <summary>
    /// Sends one operation on Game's peer; false (nothing sent) while the game is not connected.
    /// The reply comes back through OnOperationResponse to the handler registered for opCode.
    /// </summary>
    public bool Send(byte opCode, Dictionary<byte, object> parameters = null)
    {
        LitePeer peer = Game.Instance.peer;
        if (peer == null || !Game.Instance.Connected)
        {
            UTools.__LogInfo("NetLogic: not connected, operation " + opCode + " not sent");
            return false;
        }
        return peer.OpCustom(opCode, parameters != null ? parameters : new Dictionary<byte, object>(), true);
    }

    /// <summary>
    /// Queues one raised event (to the room's master client unless another group is given); Game
    /// sends the queue on its next service step. The server answers with events, if at all.
    /// </summary>
    public void Raise(byte eventCode, Hashtable data, ReceiverGroup group = ReceiverGroup.MasterClient)
    {
        RaiseEventData pData = new RaiseEventData(eventCode);
        pData.sendGroup = group;
        if (data != null)
        {
            pData.HashData = data;
        }
        EventDataQueue.Instance.EnRaiseData(pData);
    }

    /// <summary>
    /// Hands a reply to the handler registered for its operation code, once a successful reply's
    /// gains are taken. False when none is registered; an exception is logged and reported, not
    /// thrown.
    /// </summary>
    public bool OnOperationResponse(OperationResponse operationResponse)
    {
        ResponseHandler handler = null;
        if (!s_ResponseHandlers.TryGetValue(operationResponse.OperationCode, out handler))
        {
            UTools.__LogWarning("NetLogic: no handler for reply " + operationResponse.OperationCode + " rc=" + operationResponse.ReturnCode);
        }
        try
        {
            if (operationResponse.ReturnCode == 0)
            {
                TakeGains(operationResponse.Parameters);
            }
            if (handler != null)
            {
                handler(operationResponse);
            }
        }
        catch (Exception ex)
        {
            string message = "NetLogic: reply " + operationResponse.OperationCode + " failed: " + ex.Message;
            GlobalTools.Instance.ClientMessageCommit(message);
        }
        return handler != null;
    }

    /// <summary>
    /// Takes a server event's gains, then hands it to the handler registered for its code; false
    /// when none is. The caller (MultiplayManager.BoardcastSyncEvent, inside NetworkController's
    /// loop) reports an exception.
    /// </summary>
    public bool OnServerEvent(EventData eventData)
    {
        TakeGains(eventData.Parameters);
        ServerEventHandler handler;
        if (!s_EventHandlers.TryGetValue(eventData.Code, out handler))
        {
            UTools.__LogInfo("NetLogic: no handler for event " + eventData.Code);
            return false;
        }
        handler(eventData);
        return true;
    }

    /// <summary>
    /// What a reply or server event gives the hero (keys of GainKey; absent keys change nothing):
    /// the gold and the gems it has after it, and the items it gets (item tables, see ItemOf),
    /// each put into the pack of its kind.
    /// </summary>
    private static void TakeGains(Dictionary<byte, object> parameters)
    {
        object value;
        if (parameters == null)
        {
            return;
        }
        if (parameters.TryGetValue(GainKey.GOLD, out value))
        {
            Hero.MyHero.Gold = Convert.ToInt32(value);
        }
        if (parameters.TryGetValue(GainKey.GEM, out value))
        {
            Hero.MyHero.Gem = Convert.ToInt32(value);
        }
        if (parameters.TryGetValue(GainKey.ITEMS, out value) && value is System.Collections.IList)
        {
            foreach (object entry in (System.Collections.IList)value)
            {
                InvGameItem item = ItemOf(entry);
                if (item != null)
                {
                    InvGameItem.AddItemToPack(item);
                }
            }
        }
    }

    /// <summary>
    /// The item of an item table as InvGameItem.GenerateNetItem lays it out (0 UID, 3 template id,
    /// 4 count, 1 when absent) and, for a fashion, 9 bool active and 10 long its end time (seconds
    /// since 1970 UTC; unexpired before it); null for no table or an unknown template.
    /// </summary>
    private static InvGameItem ItemOf(object entry)
    {
        Hashtable table = entry as Hashtable;
        if (table == null)
        {
            return null;
        }
        InvGameItem item = InvGameItem.NetCreateNewItem(Convert.ToInt32(table[(byte)3]), Convert.ToInt32(table[(byte)0]));
        if (item != null)
        {
            item.m_ItemNum = table[(byte)4] != null ? Convert.ToInt32(table[(byte)4]) : 1;
            item.m_bActive = table[(byte)9] != null && Convert.ToBoolean(table[(byte)9]);
            if (table[(byte)10] != null)
            {
                item.m_EndTime = DateTimeOffset.FromUnixTimeSeconds(Convert.ToInt64(table[(byte)10])).LocalDateTime;
                item.m_bUnexpired = item.m_EndTime > Localtimeadjustment.Now;
            }
        }
        return item;
    }

    /// <summary>
    /// The general cost request (raised event 138, as the robot sends it): the cost type at
    /// key 2, nParam at key 4, nParam2 at key 3 unless -1, the table at key 5 unless null, and
    /// nParam3 at key 6 unless -1. The server answers with the event of the operation it applied
    /// (a skill, socket or shop result ...), registered with the requests of that kind.
    /// </summary>
    public void CostMoneyAndOther(int type, int nParam, int nParam2 = -1, Hashtable htList = null, int nParam3 = -1)
    {
        Hashtable data = new Hashtable();
        data.Add((byte)2, (byte)type);
        data.Add((byte)4, nParam);
        if (nParam2 != -1)
        {
            data.Add((byte)3, nParam2);
        }
        if (htList != null)
        {
            data.Add((byte)5, htList);
        }
        if (nParam3 != -1)
        {
            data.Add((byte)6, nParam3);
        }
        Raise(NetEventCode.COST_MONEY_AND_OTHER, data);
    }

    /// <summary>
    /// Asks the master client for a monster's drop (raised event 134, as the robot sends
    /// it): drop id at key 100, monster type at key 85, x and z at key 82. The drop arrives as
    /// server event 134 (NetLogic.Combat.cs, OnDropItemEvent).
    /// </summary>
    public void AskDropItem(int dropId, int monsterType, Vector3 position)
    {
        Hashtable data = new Hashtable();
        data.Add((byte)100, dropId);
        data.Add((byte)85, monsterType);
        data.Add((byte)82, new float[] { position.x, position.z });
        Raise(NetEventCode.ASK_DROP_ITEM, data);
    }

    #region reading replies

    private static object Param(Dictionary<byte, object> parameters, byte key)
    {
        object value;
        return parameters != null && parameters.TryGetValue(key, out value) ? value : null;
    }

    private static bool Has(Dictionary<byte, object> parameters, byte key)
    {
        return Param(parameters, key) != null;
    }

    /// <summary>A number of any type as an int; def for none.</summary>
    private static int IntOf(object value, int def)
    {
        return value == null ? def : Convert.ToInt32(value);
    }

    private static int GetInt(Dictionary<byte, object> parameters, byte key, int def)
    {
        return IntOf(Param(parameters, key), def);
    }

    private static long GetLong(Dictionary<byte, object> parameters, byte key, long def)
    {
        object value = Param(parameters, key);
        return value == null ? def : Convert.ToInt64(value);
    }

    private static bool GetBool(Dictionary<byte, object> parameters, byte key, bool def)
    {
        object value = Param(parameters, key);
        return value == null ? def : Convert.ToBoolean(value);
    }

    private static string GetString(Dictionary<byte, object> parameters, byte key, string def)
    {
        object value = Param(parameters, key);
        return value == null ? def : value.ToString();
    }

    /// <summary>An array parameter of any element type, or an empty one.</summary>
    private static object[] GetArray(Dictionary<byte, object> parameters, byte key)
    {
        System.Collections.IList list = Param(parameters, key) as System.Collections.IList;
        if (list == null)
        {
            return new object[0];
        }
        object[] values = new object[list.Count];
        list.CopyTo(values, 0);
        return values;
    }

    private static int[] GetIntArray(Dictionary<byte, object> parameters, byte key)
    {
        return Array.ConvertAll(GetArray(parameters, key), v => Convert.ToInt32(v));
    }

    private static long[] GetLongArray(Dictionary<byte, object> parameters, byte key)
    {
        return Array.ConvertAll(GetArray(parameters, key), v => Convert.ToInt64(v));
    }

    private static string[] GetStringArray(Dictionary<byte, object> parameters, byte key)
    {
        return Array.ConvertAll(GetArray(parameters, key), v => v == null ? string.Empty : v.ToString());
    }

    private static T At<T>(T[] values, int i, T def)
    {
        return i < values.Length ? values[i] : def;
    }

    private static void ShaLou(bool on)
    {
        if (GlobalTools.Instance.onShaLou != null)
        {
            GlobalTools.Instance.onShaLou(on);
        }
    }

    /// <summary>
    /// False for a failed reply: its debug message is shown as a tip and the hourglass stops.
    /// </summary>
    private static bool ReplyOk(OperationResponse response)
    {
        if (response.ReturnCode == 0)
        {
            return true;
        }
        ShaLou(false);
        if (!string.IsNullOrEmpty(response.DebugMessage))
        {
            Game.Instance.AddNewEvent(GameETypes.UI_ONFONTEFFECT, new object[] { response.DebugMessage, null, true });
        }
        return false;
    }

    #endregion
}

/// <summary>
/// Operation codes of the game server, each a value of its own. The robot (Robot_logic) and the
/// account peer write theirs as numbers: 6, 163, 175, 177, 179, 193, 194, 197, 223, 224, 226, 231,
/// 232, 233, 235, 237, 238, 240, 242, 243, 244, 246, 247, 255; the codes below that they share keep
/// those values. The others are grouped by the part of the game that sends them: main screen, mail
/// and the smaller screens 10-29, guild 30-49, guild war 50-59, activities 60-79, challenge, arena,
/// mine, world boss and multiplayer 80-99, connection 100-129, items, wings, skills and store
/// 130-149, combat 150-159.
/// </summary>
public static partial class NetOpCode
{
    public const byte LOGIN = 179;
    public const byte ENTER_GAME = 231;
    public const byte SAVE_ROLE_INFO = 242;
    public const byte GET_ROLE_LIST = 247;
    public const byte JOIN = 255;
}

/// <summary>
/// Keys of what a reply or server event gives the hero (NetLogic.TakeGains): ITEMS an object[] of
/// item tables, GOLD and GEM the hero's gold and gems after it. Apart from every reply's own keys.
/// </summary>
public static class GainKey
{
    public const byte ITEMS = 200;
    public const byte GOLD = 201;
    public const byte GEM = 202;
}

/// <summary>
/// Codes of raised events and server events (one space, apart from operation codes). Those below
/// are the values the robot (Robot_logic) raises as numbers; the combat events (NetEventType) and
/// the other parts' events take values of their own.
/// </summary>
public static partial class NetEventCode
{
    public const byte ASK_DROP_ITEM = 134;
    public const byte GET_ITEM = 135;
    public const byte COST_MONEY_AND_OTHER = 138;
    public const byte SAVE_SKILL = 193;
}
