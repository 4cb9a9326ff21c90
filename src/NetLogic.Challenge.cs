/*
 * The challenge's requests (challenge modes, multiplayer copy team, ranking lists, arena,
 * mines, world boss, sidekicks) and the handlers of their replies and server events. A handler
 * fills its manager's state and queues the manager's game event; the mine handlers queue
 * UI_MineInfo, which MineManager handles, and the world boss handlers call WorldBossManager's
 * callbacks, as it has no game event (entering the boss's room is CopyManager's
 * WorldBoss_EnterRoom). A reply with a return code other than 0 shows its debug message as a tip
 * (a localization key) and changes nothing.
 *
 * Parameter layouts (keys) are given on each request and handler. Rows come as parallel arrays;
 * numbers are read with Convert, so any numeric type is taken.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using LocalTimeAdjustment;

public static partial class NetOpCode
{
    public const byte CHALLENGE_INFO = 80;
    public const byte CHALLENGE_START = 81;
    public const byte CHALLENGE_JUMP = 82;
    public const byte CHALLENGE_MULTI_REWARD = 83;
    public const byte CHALLENGE_ROUND = 84;
    public const byte MULTI_COPY_INFO = 85;
    public const byte MULTI_COPY_READY = 86;
    public const byte MULTI_COPY_DISMISS = 87;
    public const byte MULTI_COPY_STOP_APPLY = 88;
    public const byte RANK_LIST = 89;
    public const byte PK_OPPONENTS_INFO = 90;
    public const byte PK_REFRESH_BUFF = 91;
    public const byte PK_LEAVE = 92;
    public const byte CHALLENGE_GIFT = 93;
    public const byte ARENA_RANK_PAGE = 94;
    public const byte HOLE_BATTLE_OPEN_UI = 95;
    public const byte HOLE_BATTLE_REFRESH = 96;
    public const byte HOLE_BATTLE_SHOW_ALL = 97;
    public const byte HOLE_BATTLE_TAKE = 98;
    public const byte HOLE_BATTLE_GIVE_UP = 99;
    // The range 80-99 is full; these take free values outside every range.
    public const byte HOLE_BATTLE_GET_WARD = 208;
    public const byte WORLD_BOSS_LAST_RANK = 209;
    public const byte WORLD_BOSS_RANK_WARD = 210;
    public const byte WORLD_COPY_INFO = 211;
    public const byte SIDEKICK_LIST = 212;
}

/// <summary>The challenge's server events, in their own range (apart from operation codes).</summary>
public static partial class NetEventCode
{
    /// <summary>A challenge round is won: its rewards.</summary>
    public const byte CHALLENGE_ROUND_WIN = 80;
    /// <summary>A multiplayer copy team is complete: the ready check starts.</summary>
    public const byte MULTI_COPY_READY_CHECK = 81;
    /// <summary>Answer to CostMoneyAndOther(25): a mine rob bought.</summary>
    public const byte HOLE_BATTLE_BUY_ROB = 82;
    /// <summary>Answer to CostMoneyAndOther(_WorldBoss): a world boss buff bought.</summary>
    public const byte WORLD_BOSS_BUFF = 83;
    /// <summary>The multiplayer copy team is ready: the copy starts (layout of ReadMultiTeam).</summary>
    public const byte MULTI_COPY_START = 84;
}

public partial class NetLogic
{
    #region requests

    /// <summary>The hero's challenge records, ranks and skip targets.</summary>
    public bool GetChallengeInfo()
    {
        return Send(NetOpCode.CHALLENGE_INFO, null);
    }

    /// <summary>Starts a challenge mode: mode (0, byte), skip (1), the mode's copy id (2).</summary>
    public bool StartChallenge(int index, bool bSkip)
    {
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        op.Add((byte)0, (byte)index);
        op.Add((byte)1, bSkip);
        op.Add((byte)2, CopyManager.MyCopyManager.GetChallengeCopyID(index));
        return Send(NetOpCode.CHALLENGE_START, op);
    }

    /// <summary>Skips a challenge mode to its skip target: mode (0, byte).</summary>
    public bool JumpChallenge(int index)
    {
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        op.Add((byte)0, (byte)index);
        return Send(NetOpCode.CHALLENGE_JUMP, op);
    }

    /// <summary>Opens the double challenge reward for today.</summary>
    public bool OpenChallengeMultiReward()
    {
        return Send(NetOpCode.CHALLENGE_MULTI_REWARD, null);
    }

    /// <summary>Starts a round of the challenge being played: mode (0, byte), turn (1).</summary>
    public bool StartChallengeRound(int index, int turn)
    {
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        op.Add((byte)0, (byte)index);
        op.Add((byte)1, turn);
        return Send(NetOpCode.CHALLENGE_ROUND, op);
    }

    /// <summary>The hero's multiplayer copy team.</summary>
    public bool GetMultiCopyInfo()
    {
        return Send(NetOpCode.MULTI_COPY_INFO, null);
    }

    /// <summary>Ready or not for a multiplayer copy: copy id (0), ready (1).</summary>
    public bool ReadyMultiCopy(int copyID, bool ready)
    {
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        op.Add((byte)0, copyID);
        op.Add((byte)1, ready);
        return Send(NetOpCode.MULTI_COPY_READY, op);
    }

    /// <summary>Dismisses the multiplayer copy team: copy id (0).</summary>
    public bool DismissMultiGame(int copyID)
    {
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        op.Add((byte)0, copyID);
        return Send(NetOpCode.MULTI_COPY_DISMISS, op);
    }

    /// <summary>Withdraws the sign-up for a multiplayer copy: copy id (0).</summary>
    public bool StopApplyJoin(int copyID)
    {
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        op.Add((byte)0, copyID);
        return Send(NetOpCode.MULTI_COPY_STOP_APPLY, op);
    }

    /// <summary>A ranking list: list type (0, byte ListType), page (1).</summary>
    public bool GetRankList(byte type, int page)
    {
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        op.Add((byte)0, type);
        op.Add((byte)1, page);
        return Send(NetOpCode.RANK_LIST, op);
    }

    /// <summary>
    /// The opponents of a fight: fight kind (0, byte PKType), opponent role ids (1, long[]), the
    /// sidekick taken along (2, -1 for none).
    /// </summary>
    public bool GetPkOpponentsInfo(byte pkType, long[] opponentIDs, long sidekickID)
    {
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        op.Add((byte)0, pkType);
        op.Add((byte)1, opponentIDs);
        op.Add((byte)2, sidekickID);
        return Send(NetOpCode.PK_OPPONENTS_INFO, op);
    }

    /// <summary>Rolls the pre-fight buffs again.</summary>
    public bool RefreshPkBuff()
    {
        return Send(NetOpCode.PK_REFRESH_BUFF, null);
    }

    /// <summary>Leaves the fight: fight kind (0, byte PKType).</summary>
    public bool LeavePK(byte pkType)
    {
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        op.Add((byte)0, pkType);
        return Send(NetOpCode.PK_LEAVE, op);
    }

    /// <summary>Claims an arena gift: kind (0, byte), parameter (1).</summary>
    public bool GetChallengeGift(int type, int param)
    {
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        op.Add((byte)0, (byte)type);
        op.Add((byte)1, param);
        return Send(NetOpCode.CHALLENGE_GIFT, op);
    }

    /// <summary>A page of the arena hero ranking: page (0).</summary>
    public bool GetArenaRankPage(int page)
    {
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        op.Add((byte)0, page);
        return Send(NetOpCode.ARENA_RANK_PAGE, op);
    }

    /// <summary>The hero's mine page.</summary>
    public bool NetWork_HoleBattle_OpenUI()
    {
        return Send(NetOpCode.HOLE_BATTLE_OPEN_UI, null);
    }

    /// <summary>Another mine page.</summary>
    public bool NetWork_HoleBattle_Refresh()
    {
        return Send(NetOpCode.HOLE_BATTLE_REFRESH, null);
    }

    /// <summary>Watches a mine page's fights: the first mine's key (0) and the page (1).</summary>
    public bool NetWork_HoleBattle_ShowAllBattle(int nKey, int nPageID)
    {
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        op.Add((byte)0, nKey);
        op.Add((byte)1, nPageID);
        return Send(NetOpCode.HOLE_BATTLE_SHOW_ALL, op);
    }

    /// <summary>
    /// Occupies or robs a mine: page (0), mine (1), and the sidekick chosen in the picker (2, -1
    /// for none).
    /// </summary>
    public bool NetWork_HoleBattle_TakeMyHole(int nPageID, int nID)
    {
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        op.Add((byte)0, nPageID);
        op.Add((byte)1, nID);
        op.Add((byte)2, SidekickManager.MyManager.m_nChoosedSidekick);
        return Send(NetOpCode.HOLE_BATTLE_TAKE, op);
    }

    /// <summary>Gives up the hero's mine.</summary>
    public bool NetWork_HoleBattle_GiveUp()
    {
        return Send(NetOpCode.HOLE_BATTLE_GIVE_UP, null);
    }

    /// <summary>Collects a mine's yield: 0 the hero's mine, 1 what is left from a lost mine (0, byte).</summary>
    public bool NetWork_HoleBattle_GetWard(int type)
    {
        Dictionary<byte, object> op = new Dictionary<byte, object>();
        op.Add((byte)0, (byte)type);
        return Send(NetOpCode.HOLE_BATTLE_GET_WARD, op);
    }

    /// <summary>The hero's rank in the last world boss fight and the reward state.</summary>
    public bool GetLastBossRank()
    {
        return Send(NetOpCode.WORLD_BOSS_LAST_RANK, null);
    }

    /// <summary>Claims the world boss ranking reward.</summary>
    public bool GetBossRankWard()
    {
        return Send(NetOpCode.WORLD_BOSS_RANK_WARD, null);
    }

    /// <summary>The hero's state in the current world boss fight.</summary>
    public bool GetWorldCopyInfo()
    {
        return Send(NetOpCode.WORLD_COPY_INFO, null);
    }

    /// <summary>The sidekicks the hero can take into a mine fight.</summary>
    public bool GetSidekickList()
    {
        return Send(NetOpCode.SIDEKICK_LIST, null);
    }

    #endregion

    #region challenge

    /// <summary>"" or a missing text is no time.</summary>
    private static DateTime? ToTime(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return null;
        }
        return Convert.ToDateTime(text);
    }

    /// <summary>
    /// Challenge info: challenges left today (0), today's best turn (1), per mode: rank (2,
    /// int[]), best turn (3, int[]), skip target or -1 (4, int[]), skip reward (5, int[]); skip
    /// allowed (6), double reward open (7), mode being played or -1 (8), its turn (9).
    /// </summary>
    private static void OnChallengeInfoReply(OperationResponse response)
    {
        if (!ReplyOk(response))
        {
            return;
        }
        Dictionary<byte, object> p = response.Parameters;
        CopyManager cm = CopyManager.MyCopyManager;
        cm.TodayChallengeLeftTime = GetInt(p, 0, cm.TodayChallengeLeftTime);
        cm.MaxToday = GetInt(p, 1, cm.MaxToday);
        int[] ranks = GetIntArray(p, 2);
        int[] records = GetIntArray(p, 3);
        int[] jumps = GetIntArray(p, 4);
        int[] rewards = GetIntArray(p, 5);
        cm.MyChallengeLevel = new int[cm.ChallengeNum];
        cm.MyChallengeRank = new int[cm.ChallengeNum];
        cm.MyChallengeJump = new int[cm.ChallengeNum];
        cm.MyChallengeReward = new int[cm.ChallengeNum];
        for (int i = 0; i < cm.ChallengeNum; i++)
        {
            cm.MyChallengeLevel[i] = At(ranks, i, -1);
            cm.MyChallengeRank[i] = At(records, i, 0);
            cm.MyChallengeJump[i] = At(jumps, i, -1);
            cm.MyChallengeReward[i] = At(rewards, i, 0);
        }
        cm.m_bIsCanJump = GetBool(p, 6, false);
        cm.IsOpenMultiRward = GetBool(p, 7, false);
        cm.m_nCurrentChallenge = GetInt(p, 8, -1);
        cm.m_nCurrentTurn = GetInt(p, 9, 0);
        Game.Instance.AddNewEvent(GameETypes.Challenge_RefreshInfo, null);
    }

    /// <summary>The challenge started: the turn it starts from (0).</summary>
    private static void OnChallengeStartReply(OperationResponse response)
    {
        if (!ReplyOk(response))
        {
            return;
        }
        CopyManager cm = CopyManager.MyCopyManager;
        cm.m_nCurrentChallenge = cm.m_nApplyChallenge;
        cm.m_nCurrentCopyID = cm.GetChallengeCopyID(cm.m_nApplyChallenge);
        cm.m_nCurrentCopyType = (int)CopyType.COPY_TYPE_CHALLENGE;
        cm.m_nCurrentTurn = GetInt(response.Parameters, 0, 0);
        cm.m_bIsInChallenge = true;
        cm.m_MonsterCreator.TurnBegin = false;
        // Back in the city, the main screen opens the challenge screen again.
        Game.Instance.bIsChallenge = true;
        Game.Instance.AddNewEvent(GameETypes.Challenge_Start, null);
    }

    /// <summary>The skip is done: the turn reached (0).</summary>
    private static void OnChallengeJumpReply(OperationResponse response)
    {
        if (!ReplyOk(response))
        {
            return;
        }
        CopyManager cm = CopyManager.MyCopyManager;
        cm.m_nCurrentTurn = GetInt(response.Parameters, 0, cm.m_nCurrentTurn);
        Game.Instance.AddNewEvent(GameETypes.Challenge_RefreshInfo, null);
    }

    private static void OnChallengeMultiRewardReply(OperationResponse response)
    {
        if (!ReplyOk(response))
        {
            return;
        }
        CopyManager.MyCopyManager.IsOpenMultiRward = true;
        Game.Instance.AddNewEvent(GameETypes.Challenge_RefreshInfo, null);
    }

    /// <summary>The round began: its turn (0); its monsters come.</summary>
    private static void OnChallengeRoundReply(OperationResponse response)
    {
        if (!ReplyOk(response))
        {
            return;
        }
        CopyManager cm = CopyManager.MyCopyManager;
        cm.m_nCurrentTurn = GetInt(response.Parameters, 0, cm.m_nCurrentTurn + 1);
        cm.m_MonsterCreator.BeginTurn(cm.m_nCurrentCopyID);
    }

    /// <summary>
    /// A round is won: experience (0), courage medals (1), SP (2), first-clear gems (3), the turn
    /// won (4).
    /// </summary>
    private static void OnChallengeRoundWinEvent(EventData eventData)
    {
        Dictionary<byte, object> p = eventData.Parameters;
        CopyManager cm = CopyManager.MyCopyManager;
        cm.RoundRewardExp = GetInt(p, 0, 0);
        cm.RoundRewardMedal = GetInt(p, 1, 0);
        cm.RoundRewardSP = GetInt(p, 2, 0);
        cm.RoundRewardFirstGem = GetInt(p, 3, 0);
        cm.m_nCurrentTurn = GetInt(p, 4, cm.m_nCurrentTurn);
        cm.m_MonsterCreator.TurnBegin = false;
        Game.Instance.AddNewEvent(GameETypes.Challenge_RoundWin, null);
    }

    #endregion

    #region multiplayer copy

    /// <summary>
    /// The team, where given: copy id (0), leader's role id (1), members' role ids (2, long[]),
    /// names (3, string[]), classes (4, string[]: each the class's sprite), levels (5, int[]),
    /// states (6, int[]: 0 not ready, 1 ready), signed up (7), for the demon square (8), HP (9,
    /// int[]), max HP (10, int[]). The members other than the hero become the room's members
    /// (MultiplayManager), with their level, health and class icon; each one's place in the team
    /// stands for his number in the room, the hero's too (MultiplayManager.MyPlayerId).
    /// </summary>
    private static void ReadMultiTeam(Dictionary<byte, object> p)
    {
        CopyManager cm = CopyManager.MyCopyManager;
        cm.m_nMultiGameCopyID = GetInt(p, 0, cm.m_nMultiGameCopyID);
        cm.m_nMultiGameLeaderID = GetLong(p, 1, cm.m_nMultiGameLeaderID);
        if (Has(p, 2))
        {
            long[] ids = GetLongArray(p, 2);
            string[] names = GetStringArray(p, 3);
            string[] types = GetStringArray(p, 4);
            int[] levels = GetIntArray(p, 5);
            int[] states = GetIntArray(p, 6);
            int[] hps = GetIntArray(p, 9);
            int[] maxHps = GetIntArray(p, 10);
            cm.m_MultiPlayerList.Clear();
            MultiplayManager.Instance.MembersInRoom.Clear();
            for (int i = 0; i < ids.Length; i++)
            {
                MultiPlayerInfo info = new MultiPlayerInfo();
                info.m_nRoleID = ids[i];
                info.m_Name = At(names, i, string.Empty);
                info.m_szRoleType = At(types, i, string.Empty);
                info.m_nLevel = At(levels, i, 0);
                info.m_Status = (MultipleStatus)At(states, i, 0);
                cm.m_MultiPlayerList.Add(info);
                if (info.m_nRoleID != Hero.MyHero.myRoleData.RoleID)
                {
                    Player member = new Player(i);
                    member.PlayerName = info.m_Name;
                    member.myRoleData.RoleID = info.m_nRoleID;
                    member.myRoleData.Level = info.m_nLevel;
                    member.myRoleData.IconName = info.m_szRoleType;
                    member.MaxHP = At(maxHps, i, member.MaxHP);
                    member.myRoleData.HP = At(hps, i, member.MaxHP);
                    MultiplayManager.Instance.AddPlayer(member);
                }
                else
                {
                    MultiplayManager.Instance.MyPlayerId = i;
                }
            }
        }
        cm.m_bIsApplying = GetBool(p, 7, cm.m_bIsApplying);
        cm.m_bIsApplyingDemonSquare = GetBool(p, 8, cm.m_bIsApplyingDemonSquare);
    }

    /// <summary>The team after a query or a ready change (layout of ReadMultiTeam).</summary>
    private static void OnMultiCopyReply(OperationResponse response)
    {
        if (!ReplyOk(response))
        {
            return;
        }
        ReadMultiTeam(response.Parameters);
        Game.Instance.AddNewEvent(GameETypes.MultiCopy_UpdatePlayer, null);
    }

    /// <summary>The hero left the team (dismissed or signed off): the team and its members are cleared.</summary>
    private static void OnMultiCopyLeftReply(OperationResponse response)
    {
        if (!ReplyOk(response))
        {
            return;
        }
        CopyManager cm = CopyManager.MyCopyManager;
        cm.m_MultiPlayerList.Clear();
        MultiplayManager.Instance.MembersInRoom.Clear();
        cm.m_nMultiGameCopyID = 0;
        cm.m_nMultiGameLeaderID = 0;
        cm.m_bIsApplying = false;
        cm.m_bIsApplyingDemonSquare = false;
        Game.Instance.AddNewEvent(GameETypes.MultiCopy_UpdatePlayer, null);
    }

    /// <summary>The team is complete (layout of ReadMultiTeam): the ready check opens.</summary>
    private static void OnMultiCopyReadyCheckEvent(EventData eventData)
    {
        ReadMultiTeam(eventData.Parameters);
        Game.Instance.AddNewEvent(GameETypes.MultiCopy_ReadyCheck, null);
        Game.Instance.AddNewEvent(GameETypes.MultiCopy_UpdatePlayer, null);
    }

    /// <summary>The team is ready (layout of ReadMultiTeam): the hero enters the copy.</summary>
    private static void OnMultiCopyStartEvent(EventData eventData)
    {
        ReadMultiTeam(eventData.Parameters);
        Game.Instance.AddNewEvent(GameETypes.MultiCopy_Start, null);
    }

    #endregion

    #region ranking lists

    /// <summary>
    /// A ranking list: list type (0, byte; the one asked for when missing), page (1), rows:
    /// role ids (2, long[]), names (3, string[]), levels (4, int[]), classes (5, int[]), the
    /// value ranked (6, int[]: best turn or damage), ranks (7, int[]; by position when missing).
    /// </summary>
    private static void OnRankListReply(OperationResponse response)
    {
        if (!ReplyOk(response))
        {
            return;
        }
        Dictionary<byte, object> p = response.Parameters;
        ListManager lm = ListManager.MyListManager;
        ListType type = (ListType)GetInt(p, 0, (int)lm.m_ListNextType);
        lm.m_ListPage = GetInt(p, 1, lm.m_ListPage);
        long[] ids = GetLongArray(p, 2);
        string[] names = GetStringArray(p, 3);
        int[] levels = GetIntArray(p, 4);
        int[] classes = GetIntArray(p, 5);
        int[] values = GetIntArray(p, 6);
        int[] ranks = GetIntArray(p, 7);

        ShaLou(false);
        if (names.Length == 0)
        {
            Game.Instance.AddNewEvent(GameETypes.UI_ONFONTEFFECT, new object[] { "NoListPlayer", null, true });
            return;
        }
        lm.m_ListType = type;
        if (type == ListType.List_WorldBoss)
        {
            WorldBossManager wbm = WorldBossManager.MyWorldBossManager;
            wbm.m_PlayerInfo.Clear();
            for (int i = 0; i < names.Length; i++)
            {
                WorldBossPlayer player = new WorldBossPlayer();
                player.m_Name = names[i];
                player.m_nRoleType = At(classes, i, 0);
                player.m_nDamage = At(values, i, 0);
                player.m_nRank = At(ranks, i, i + 1);
                wbm.m_PlayerInfo.Add(player);
            }
            if (wbm.onRefreshPlayerInfo != null)
            {
                wbm.onRefreshPlayerInfo();
            }
        }
        else if (type >= ListType.List_Challenge0 && type <= ListType.List_Challenge2)
        {
            List<ChallengePlayerInfo> players = new List<ChallengePlayerInfo>();
            for (int i = 0; i < names.Length; i++)
            {
                ChallengePlayerInfo player = new ChallengePlayerInfo();
                player.m_nRoleID = At(ids, i, 0L);
                player.m_Name = names[i];
                player.m_nLevel = At(levels, i, 0);
                player.m_nRoleType = At(classes, i, 0);
                player.m_nRecord = At(values, i, 0);
                players.Add(player);
            }
            CopyManager.MyCopyManager.SetChallengePlayerList(players);
            Game.Instance.AddNewEvent(GameETypes.Challenge_PlayerList, null);
        }
    }

    #endregion

    #region arena

    /// <summary>
    /// The opponents: role ids (0, long[]), names (1, string[]), icons (2, string[]), guild names
    /// (3, string[]), levels (4, int[]); the fight's length in seconds (5); their HP (6, int[]).
    /// </summary>
    private static void OnPkOpponentsReply(OperationResponse response)
    {
        ArenaManager am = ArenaManager.MyArenaManager;
        if (!ReplyOk(response))
        {
            am.applying = false;
            return;
        }
        Dictionary<byte, object> p = response.Parameters;
        long[] ids = GetLongArray(p, 0);
        string[] names = GetStringArray(p, 1);
        string[] icons = GetStringArray(p, 2);
        string[] guilds = GetStringArray(p, 3);
        int[] levels = GetIntArray(p, 4);
        int[] hps = GetIntArray(p, 6);
        am.m_MultiOpponents.Clear();
        am.RankOpponents.Clear();
        for (int i = 0; i < ids.Length; i++)
        {
            RoleDataRaw role = new RoleDataRaw();
            role.RoleID = ids[i];
            role.RoleName = At(names, i, string.Empty);
            role.IconName = At(icons, i, string.Empty);
            role.GuildName = At(guilds, i, string.Empty);
            role.Level = At(levels, i, 1);
            role.MaxHP = role.HP = At(hps, i, role.MaxHP);
            am.m_MultiOpponents.Add(role);
        }
        if (Has(p, 5))
        {
            am.m_PKEndTime = Localtimeadjustment.Now.AddSeconds(GetInt(p, 5, 0));
        }
        else
        {
            am.m_PKEndTime = null;
        }
        Game.Instance.AddNewEvent(GameETypes.Arena_OpponentsInfo, null);
    }

    /// <summary>Buffs rolled again: the cost of the next roll (0).</summary>
    private static void OnPkRefreshBuffReply(OperationResponse response)
    {
        if (!ReplyOk(response))
        {
            return;
        }
        ArenaManager.MyArenaManager.AddSlotCost = GetInt(response.Parameters, 0, ArenaManager.MyArenaManager.AddSlotCost);
    }

    /// <summary>The fight is left: the arena state is cleared.</summary>
    private static void OnPkLeaveReply(OperationResponse response)
    {
        if (!ReplyOk(response))
        {
            return;
        }
        ArenaManager am = ArenaManager.MyArenaManager;
        am.m_PkType = PKType.PK_None;
        am.bcantmove = false;
        am.m_PKEndTime = null;
        am.RankOpponents.Clear();
        Game.Instance.AddNewEvent(GameETypes.Arena_LeavePK, null);
    }

    /// <summary>A gift claimed: state of the clearing gift (0) and of the ranking gift (1).</summary>
    private static void OnChallengeGiftReply(OperationResponse response)
    {
        if (!ReplyOk(response))
        {
            return;
        }
        ArenaManager am = ArenaManager.MyArenaManager;
        am.m_ClearGift = (GiftStatus)GetInt(response.Parameters, 0, (int)am.m_ClearGift);
        am.m_RankGift = (GiftStatus)GetInt(response.Parameters, 1, (int)am.m_RankGift);
        Game.Instance.AddNewEvent(GameETypes.Arena_Gift, null);
    }

    /// <summary>
    /// A page of the hero ranking: page (0), ranks (1, int[]), names (2, string[]), scores (3,
    /// int[]), the hero's rank (4) and score (5), the ranking gift state (6).
    /// </summary>
    private static void OnArenaRankPageReply(OperationResponse response)
    {
        if (!ReplyOk(response))
        {
            return;
        }
        Dictionary<byte, object> p = response.Parameters;
        ArenaManager am = ArenaManager.MyArenaManager;
        am.m_nRankPage = GetInt(p, 0, am.m_nRankPage);
        int[] ranks = GetIntArray(p, 1);
        string[] names = GetStringArray(p, 2);
        int[] scores = GetIntArray(p, 3);
        am.m_RankChallengePlayer.Clear();
        for (int i = 0; i < names.Length; i++)
        {
            RankPlayerInfo info = new RankPlayerInfo();
            info.m_nPlayerRank = At(ranks, i, 0);
            info.m_PlayerName = names[i];
            info.m_nPlayerScore = At(scores, i, 0);
            am.m_RankChallengePlayer.Add(info);
        }
        am.m_nMyRank = GetInt(p, 4, am.m_nMyRank);
        am.m_nRankScore = GetInt(p, 5, am.m_nRankScore);
        am.m_RankGift = (GiftStatus)GetInt(p, 6, (int)am.m_RankGift);
        Game.Instance.AddNewEvent(GameETypes.Arena_RankList, null);
    }

    #endregion

    #region mines

    /// <summary>
    /// The mine state, each part where given. The counters: robs made today (14), robs bought
    /// today (15), yield left to collect from a lost mine (16). The page: page id (0), and per
    /// mine (at most MineManager.MaxMine): key with the level above the low 8 bits (1, int[]),
    /// holder's role id or -1 (2, long[]), holder's name (3, string[]), MineType (4, int[]),
    /// MoneyType (5, int[]), holder's fight power (6, int[]), occupied since (7, string[]),
    /// protected until (8, string[]), holder's sidekick or -1 (9, long[]), holder's guild or -1
    /// (10, int[]), yield shown (11, int[]), collectable from (12, string[]), last collected (13,
    /// string[]), last picked (17, string[]). Times are date texts, "" for none. The hero's mine is
    /// the one the hero holds.
    /// </summary>
    private static void ReadMines(Dictionary<byte, object> p)
    {
        MineManager mm = MineManager.MyMineManager;
        mm.RobTime = GetInt(p, 14, mm.RobTime);
        mm.BuyRobTime = GetInt(p, 15, mm.BuyRobTime);
        if (Has(p, 16))
        {
            mm.m_nMyGold = GetInt(p, 16, 0);
            mm.m_bCanGet = mm.m_nMyGold > 0;
        }
        if (!Has(p, 1))
        {
            return;
        }
        int page = GetInt(p, 0, 0);
        int[] keys = GetIntArray(p, 1);
        long[] holders = GetLongArray(p, 2);
        string[] names = GetStringArray(p, 3);
        int[] types = GetIntArray(p, 4);
        int[] moneys = GetIntArray(p, 5);
        int[] powers = GetIntArray(p, 6);
        string[] begins = GetStringArray(p, 7);
        string[] protects = GetStringArray(p, 8);
        long[] sidekicks = GetLongArray(p, 9);
        int[] guilds = GetIntArray(p, 10);
        int[] rewards = GetIntArray(p, 11);
        string[] rewardStarts = GetStringArray(p, 12);
        string[] wards = GetStringArray(p, 13);
        string[] picks = GetStringArray(p, 17);
        DateTime now = Localtimeadjustment.Now;

        mm.m_MineArea = new SingleMine[MineManager.MaxMine];
        mm.MyMine = null;
        for (int i = 0; i < MineManager.MaxMine && i < keys.Length; i++)
        {
            SingleMine mine = new SingleMine();
            mine.nID = i;
            mine.nPageID = page;
            mine.nKey = keys[i];
            mine.nPlayerID = At(holders, i, -1L);
            mine.PlayerName = At(names, i, string.Empty);
            mine.type = (MineType)At(types, i, 0);
            mine.moneyType = (MoneyType)At(moneys, i, (int)MoneyType.MoneyType_Gold);
            mine.FightPower = At(powers, i, 0);
            mine.BeginTime = ToTime(At(begins, i, string.Empty));
            mine.ProtectedOverTime = ToTime(At(protects, i, string.Empty));
            mine.leftProtectedTimeInSeconds = mine.ProtectedOverTime == null ? -1 : (int)((DateTime)mine.ProtectedOverTime - now).TotalSeconds;
            mine.m_SidekickID = At(sidekicks, i, -1L);
            mine.m_nGuildID = At(guilds, i, -1);
            mine.rewardMoney = At(rewards, i, 0);
            string rewardStart = At(rewardStarts, i, string.Empty);
            mine.rewardStartTimeStr = string.IsNullOrEmpty(rewardStart) ? null : rewardStart;
            mine.WardTime = ToTime(At(wards, i, string.Empty));
            mine.PickTime = ToTime(At(picks, i, string.Empty));
            mm.m_MineArea[i] = mine;
            if (mine.nPlayerID == Hero.MyHero.myRoleData.RoleID && mm.MyMine == null)
            {
                mm.MyMine = mine;
            }
        }
    }

    /// <summary>A mine page or counters (layout of ReadMines); the views refresh.</summary>
    private static void OnHoleBattleReply(OperationResponse response)
    {
        if (!ReplyOk(response))
        {
            Game.Instance.AddNewEvent(GameETypes.UI_MineInfo, null);
            return;
        }
        ReadMines(response.Parameters);
        Game.Instance.AddNewEvent(GameETypes.UI_MineInfo, null);
    }

    /// <summary>
    /// Occupy or rob: the mine state (layout of ReadMines) and, when the mine has a holder to
    /// beat, that holder's role id (18): the mine fight then starts.
    /// </summary>
    private static void OnHoleBattleTakeReply(OperationResponse response)
    {
        OnHoleBattleReply(response);
        if (response.ReturnCode != 0)
        {
            return;
        }
        long opponent = GetLong(response.Parameters, 18, -1);
        if (opponent != -1)
        {
            ArenaManager.MyArenaManager.m_OppoIDs.Clear();
            ArenaManager.MyArenaManager.m_OppoIDs.Add(opponent);
            ArenaManager.MyArenaManager.ApplyOpponentsInfo(PKType.PK_Mine);
        }
    }

    /// <summary>A rob bought: the counters (layout of ReadMines).</summary>
    private static void OnHoleBattleBuyRobEvent(EventData eventData)
    {
        ReadMines(eventData.Parameters);
        Game.Instance.AddNewEvent(GameETypes.UI_MineInfo, null);
    }

    #endregion

    #region world boss

    /// <summary>The last fight: the hero's rank, -1 for none (0); reward claimable (1).</summary>
    private static void OnLastBossRankReply(OperationResponse response)
    {
        if (!ReplyOk(response))
        {
            return;
        }
        WorldBossManager wbm = WorldBossManager.MyWorldBossManager;
        wbm.m_nMyLastRank = GetInt(response.Parameters, 0, -1);
        wbm.m_bIsCanGetReward = GetBool(response.Parameters, 1, false);
        ShaLou(false);
        if (wbm.onRefreshOutUI != null)
        {
            wbm.onRefreshOutUI();
        }
        if (wbm.onOpenUI != null)
        {
            wbm.onOpenUI();
        }
    }

    /// <summary>The ranking reward claimed.</summary>
    private static void OnBossRankWardReply(OperationResponse response)
    {
        if (!ReplyOk(response))
        {
            return;
        }
        WorldBossManager wbm = WorldBossManager.MyWorldBossManager;
        wbm.m_bIsCanGetReward = false;
        if (wbm.onRefreshOutUI != null)
        {
            wbm.onRefreshOutUI();
        }
    }

    /// <summary>
    /// The current fight: the hero's rank (0), damage (1), buffs bought (2), the boss's killer (3,
    /// when killed).
    /// </summary>
    private static void OnWorldCopyInfoReply(OperationResponse response)
    {
        if (!ReplyOk(response))
        {
            return;
        }
        Dictionary<byte, object> p = response.Parameters;
        WorldBossManager wbm = WorldBossManager.MyWorldBossManager;
        wbm.m_nMyRank = GetInt(p, 0, wbm.m_nMyRank);
        wbm.m_nMyDamage = GetInt(p, 1, wbm.m_nMyDamage);
        wbm.m_nMyBuff = GetInt(p, 2, wbm.m_nMyBuff);
        wbm.m_KillPlayer = GetString(p, 3, null);
        if (wbm.onGetMyInfo != null)
        {
            wbm.onGetMyInfo();
        }
    }

    /// <summary>The world boss's room is entered: the boss's copy (0).</summary>
    private static void OnEnterBossRoomReply(OperationResponse response)
    {
        if (!ReplyOk(response))
        {
            return;
        }
        CopyManager.MyCopyManager.m_nCurrentCopyID = GetInt(response.Parameters, 0, CopyManager.MyCopyManager.m_nCurrentCopyID);
        Game.Instance.AddNewEvent(GameETypes.WorldBoss_EnterRoom, null);
    }

    /// <summary>A buff bought: buffs bought now (0).</summary>
    private static void OnWorldBossBuffEvent(EventData eventData)
    {
        WorldBossManager wbm = WorldBossManager.MyWorldBossManager;
        wbm.m_nMyBuff = GetInt(eventData.Parameters, 0, wbm.m_nMyBuff + 1);
        if (wbm.onGetBuff != null)
        {
            wbm.onGetBuff();
        }
    }

    #endregion

    #region sidekicks

    /// <summary>The sidekicks offered: role ids (0, long[]), names (1, string[]), levels (2, int[]).</summary>
    private static void OnSidekickListReply(OperationResponse response)
    {
        if (!ReplyOk(response))
        {
            return;
        }
        Dictionary<byte, object> p = response.Parameters;
        long[] ids = GetLongArray(p, 0);
        string[] names = GetStringArray(p, 1);
        int[] levels = GetIntArray(p, 2);
        SidekickManager sm = SidekickManager.MyManager;
        sm.m_Sidekicks.Clear();
        for (int i = 0; i < ids.Length; i++)
        {
            RoleDataRaw role = new RoleDataRaw();
            role.RoleID = ids[i];
            role.RoleName = At(names, i, string.Empty);
            role.Level = At(levels, i, 1);
            sm.m_Sidekicks.Add(role);
        }
        Game.Instance.AddNewEvent(GameETypes.Sidekick_OpenUI, null);
    }

    #endregion
}
