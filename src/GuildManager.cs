/*
 * Keeps the client's copy of the player's guild and passes guild operations between the UI and the
 * game server. Request methods check the network, show the hourglass through GlobalTools.onShaLou
 * and call NetLogic. OnProcessOperationResponse reads each reply, fills GuildInfo or packs the
 * reply's values into an object array, and queues a GameETypes event with
 * Game.Instance.AddNewEvent. OnGameEventHander, subscribed in the constructor, handles those event
 * types: it updates the cached guild, member, chat and guild-war collections, refreshes whichever
 * frames are open and always hides the hourglass at the end. For example, a successful CreateGuild
 * reply builds GuildInfo and queues Get_GuildMemberList, which sends a member-list request; a
 * GetGuildMemberList reply then becomes Open_Guild_Member_UI, which fills dic_GuildMemberList
 * before the member frame opens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Lite.Guild;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// One shared instance, reached through Instance or GetInstance. Its public fields are read and
/// written directly by frames and by other managers, so most state here has no single owner. The
/// only place that resets guild membership is the Close_Guild_Member_UI event, which clears
/// GuildInfo, both dictionaries and the hero's guild ID and name.
/// </summary>
public class GuildManager
{

    //刷新军团按钮的
    public RefreshGuildBtnSub onRefreshGuildBtnSub;
    /// <summary>
    /// Shared signature for both button callbacks. The bool is passed straight to the subscriber;
    /// the Open_Guild_Member_UI case maps GuildInfo.m_isDayActivePointGift 0 to false and 1 to
    /// true.
    /// </summary>
    public delegate void RefreshGuildBtnSub(bool m_IsShow);
    //军团活跃红点的
    public RefreshGuildBtnSub onRefreshGuildActiveSub;

    /// <summary>
    /// Null while the player has no guild, and set back to null when the player leaves. A
    /// CreateGuild, JoinGuild or SeachIDGuild reply replaces it with a new object; a search-by-ID
    /// reply made for the search frame (IsSearchGuild) puts the player's own back afterwards.
    /// Several event cases dereference it without a null check (purpose refresh, sign-in,
    /// active points, gold, gifts), so those events require a guild to be loaded first.
    /// </summary>
    public Lite.Manager.GuildInfo GuildInfo;
    /// <summary>
    /// Guilds of the current list page, keyed by m_guildID. The Open_Guild_List_UI and
    /// Refresh_Guild_List events rebuild it completely. Dictionary.Add throws if one page contains
    /// the same guild ID twice. GetGuildLevel reads from it when GuildInfo is null.
    /// </summary>
    public Dictionary<int, Lite.Manager.GuildInfo> dic_GuildList = new Dictionary<int, Lite.Manager.GuildInfo>();
    /// <summary>
    /// Members of the player's guild, keyed by m_memberID and not by role ID. Code that needs the
    /// local player's entry scans Values and compares m_roleID with the hero's role ID. Code that
    /// has a member ID from the UI or the server indexes the dictionary directly, as with
    /// SelectMemberID and the KickOut, Promotion and MakeOver replies.
    /// </summary>
    public Dictionary<long, GuildMemberInfo> dic_GuildMemberList = new Dictionary<long, GuildMemberInfo>();
    /// <summary>
    /// Raw guild chat lines, each in the form "#prefix#name#text", kept so they can be passed to
    /// GetChatInfo again when the social frame redraws. It is created on first use. Only live
    /// type-0 messages trim it; loaded chat records are appended without a limit.
    /// </summary>
    public List<object> diclist;
    /// <summary>
    /// Scratch buffer for outgoing system chat lines. Every use resets it to empty before building
    /// "#2&lt;1, &gt;" + system name + "#" + localized text. GetChatInfo later splits that text on
    /// '#'.
    /// </summary>
    string strChat = string.Empty;
    bool _isBlessingGetPoint = false;
    string _blessingName = string.Empty;
    /// <summary>
      /// 祝福状态
     /// </summary>
    public bool IsBlessingGetPoint
    {
        get
        {
            return _isBlessingGetPoint;
        }
        set
        {
            _isBlessingGetPoint = value;
        }
    }
    public string BlessingName
    {
        get
        {
            return _blessingName;
        }
        set
        {
            _blessingName = value;
        }
    }
    /// <summary>
    /// When true, a NoExistGuild error shows the last-page prompt instead of opening the guild
    /// list. Nothing in this class sets it; the ranking UI is expected to set it.
    /// </summary>
    public bool IsInRank = false;

    /// <summary>
    /// Set to true by the Complete_Guild_Mission event. This class never clears it.
    /// </summary>
    public bool GuildGiftIsReceive = false;

    /// <summary>
    /// Copied from the DAYGIFT value of a create, join or search reply. It holds the same value as
    /// GuildInfo.m_isDayActivePointGift, but it stays set after GuildInfo is cleared.
    /// </summary>
    public int GuildActiveGiftIsReceive = 0;
    /// <summary>
    /// Copied from DAYGIFTID in the same replies, alongside GuildInfo.m_dayActivePointGiftID.
    /// </summary>
    public int ActiveGiftID = 0;

    private static GuildManager mInstance;

    /// <summary>
    /// Backing store for GuildGold. It is separate from GuildInfo.m_guildGold, which is the value
    /// the donation, gift and Up_Guild_Gold events update.
    /// </summary>
    int _guildGold;

    public bool IsGuildChat = false;

    /// <summary>
    /// Starts at 0 and is set to -1 when the player leaves the guild.
    /// </summary>
    int _selectGuildID = 0;

    /// <summary>
    /// A member ID, the key of dic_GuildMemberList. Expel, promote, demote and transfer all send
    /// this value, so the UI must set it before calling them. It is reset to -1 when the player
    /// leaves.
    /// </summary>
    long _selectMemberID = 0;

    /// <summary>
    /// One-shot flag. The next create, join or search reply clears it and refreshes the search
    /// frame instead of loading the member list.
    /// </summary>
    bool _isSearchGuild = false;

    /// <summary>
    /// One-shot flag for paging. The next guild-list reply, or a NoExistGuild error, clears it and
    /// routes the result to the open list frame.
    /// </summary>
    bool _isPageClick = false;

    int AddContributionValue = 0;

    /// <summary>
    /// 是否 签到  0 可以签到   1 已经签到
    /// </summary>
    private int _isSign = 0;
    /// <summary>
    /// Blessing count taken from ZHUFU_CISHU when the Open_Get_Blessing_UI event is handled.
    /// </summary>
    int _blessingTime = 0;
    /// <summary>
    /// Set from ZHUFU_ENLIGHTENMENT, both when the blessing frame opens and after contribution is
    /// collected; GetGuildBlessingFrame reads it through ContributionValue.
    /// </summary>
    int _contributionValue = 0;
    public int m_Self_CallRoll = -1;

    public List<GuildBossGift> m_BossGift = new List<GuildBossGift>();

    public List<GuildPlayerRollResult> m_RollResult = new List<GuildPlayerRollResult>();

    //打开军团Boss界面，打开roll点界面
    public delegate void VoidDelegate();
    public VoidDelegate onOpenGuildBossFrame;
    public VoidDelegate onRefreshGuildBossFrame;
    public VoidDelegate onRefreshRollResult;
    public VoidDelegate onRefreshGuildBossGift;

    public bool m_bGuildBossActivated = false;//军团boss是否已开启
    public bool m_bHaveBossReward = false;//是否有军团boss奖励
    public float m_nLeftSecond = 0;
    public float m_nEnterLeftSecond = 0;
    public float m_nBossEndLeftSecond = 0;
    public int m_nMyGuildBossRank = 0;
    public int m_nGuildBossOpenTime = -1;//军团副本开启时间

    //军团PK(军团战赛季)
    public int m_nMyPKScore = 0;//玩家赛季积分
    /// <summary>
    /// This field and the next three are overwritten when a GetGuildCombatOpenUI reply is handled.
    /// The player's score (m_nMyPKScore) is also increased by each combat settlement, so it can run
    /// ahead of the server until the next open-UI reply arrives.
    /// </summary>
    public int m_nMyPKRank = 0;//玩家赛季排名
    public int m_nGuildPKScore = 0;//军团积分
    public int m_nGuildPKRank = 0;//军团排名
    /// <summary>
    /// The number of pages of the guilds to challenge, from a paged GetGuildCombatList reply.
    /// </summary>
    public int m_TotalGuildPKInfoCount = 0;//总场次

    /// <summary>
    /// One page of the guilds to challenge, from a paged GetGuildCombatList reply; the guild-war
    /// history shown in the UI is m_GuildPKList.
    /// </summary>
    public List<Lite.Manager.GuildPKInfo> m_GuildPKInfo = new List<Lite.Manager.GuildPKInfo>();
    /// <summary>
    /// Keyed by the member's zero-based position in the server's list. The rank shown is key + 1,
    /// so the server's order is the ranking.
    /// </summary>
    public Dictionary<int, GuildPKMemberInfo> m_GuildPKMemberInfo = new Dictionary<int, GuildPKMemberInfo>();

    //军团战
    public List<string> CombatHistoryList = new List<string>();

    /// <summary>
    /// Guild-war history with the oldest entry first, limited to 20 entries. Both the single-entry
    /// and the full-list handlers drop index 0 before adding once the count reaches 20.
    /// </summary>
    public List<Lite.Manager.GuildPKHistory> m_GuildPKList = new List<Lite.Manager.GuildPKHistory>();

    /// <summary>
    /// Opponents available for a guild-war challenge. It is cleared and rebuilt on every
    /// GetGuildCombatList or RefreshGetGuildCombatList reply.
    /// </summary>
    public List<GuildCombatMemberInfo> m_GuildCombatMemberInfo = new List<GuildCombatMemberInfo>();


    public VoidDelegate onOpenGuildPkInfoFrame;
    public VoidDelegate onOpenGuildPkListFrame;
    public VoidDelegate onOpenGuildPlayerPkListFrame;

    //连胜次数
    public int m_GuildCombatTime = -1;
    /// <summary>
    /// Set from DoYouWantContinue on each combat-list reply and forced to 0 after
    /// ClearLostCombatCount succeeds. It is -1 until the first reply.
    /// </summary>
    public int bIsVictoryBreak = -1;
    /// <summary>
    /// Set from RecoverLevelNeedCount on each combat-list reply.
    /// </summary>
    public int recoverWinCount = -1;

    /// <summary>
    /// Score of the last settlement: the Score value plus the RecoverMark value.
    /// </summary>
    public int GuildPKWinScore = 0;

    public int ToGuildID = 0;

    public string ToGuildName = string.Empty;

    /// <summary>
    /// Daily guild-war reward flag, set from GET_DAYGIFT; this field and the next four are written
    /// only by their matching Guild_Combat sub-cases.
    /// </summary>
    public bool m_IsGetGuildPKDayReward = false;
    public bool m_IsGetGuildPKSeasonReward = false;
    public int m_GuildPKDayGiftID = 0;
    public int m_GuildPKSeasonMemberRank = 0;
    public int m_GuildPKSeasonRank = 0;
    /// <summary>
    /// Set from KEEPWINTIMEMAX by both the combat-list reply and the clear-losses reply.
    /// </summary>
    public int m_StraightTimes = 0;
    

    //军团狩猎场（军团boss）
    public VoidDelegate onOpenGuildHuntingFrame = null;//打开军团狩猎场（军团boss挑战界面）
    public int monsterCurLevel = 0;//当前最高击杀等级
    public int leftHuntingTimes = 0;//剩余挑战次数
    public bool isGuildHuntingOpend = false;//军团boss活动是否开启中
    public int CanGetGuildMonsterReward = 0;
    public float huntingMonsterLeftSeconds = 0;//boss剩余时间（秒）
    public long totalDamage = 0;//累计伤害（进入界面时同步值）
    public bool isGetReward = false;//今日是否已领取奖励
    public float guildGuardLeftSeconds = 0;//每日领取军团boss奖励倒计时（秒）
    /// <summary>
    /// Result code of the most recent response. It is kept in a field because the Guild_Error event
    /// may carry no code; OnProcessGuildError switches on whatever value is stored here when it
    /// runs.
    /// </summary>
    byte ReCode;

    public Dictionary<int, GuildMonsterMemberInfo> m_GuildMonsterMemberInfo = new Dictionary<int, GuildMonsterMemberInfo>();

    /// <summary>
    /// Adds this manager's handler and GuildActivityMamage's handler to Game.Instance.onGameEvent,
    /// so Game.Instance must already exist the first time Instance or GetInstance is used. Each
    /// construction adds both handlers again.
    /// </summary>
    public GuildManager()
    {
        Game.Instance.onGameEvent += new Game.OnGameEventHandler(this.OnGameEventHander);
        Game.Instance.onGameEvent += new Game.OnGameEventHandler(GuildActivityMamage.Instance.OnGameEventHander);
    }
    /// <summary>
    /// 单例对象
    /// </summary>
    /// <returns></returns>
	public static GuildManager Instance
    {
        get
        {
            // Creates the instance on first use. No lock is taken.
            if (mInstance == null)
            {
                mInstance = new GuildManager();
            }
            return mInstance;
        }
    }

    /// <summary>
    /// Same lazy creation as the Instance property, kept as a method form; both share mInstance.
    /// </summary>
    public static GuildManager GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = new GuildManager();
        }
        return mInstance;
    }

    public int GuildGold
    {
        set
        {
            _guildGold = value;
        }
        get
        {
            return _guildGold;
        }
    }

    /// <summary>
    /// Scans the member list for the entry whose role ID equals the logged-in hero's
    /// RoleLoginData.RoleID and returns its m_contribution. It returns 0 when the member list is
    /// empty or the hero is not in it, for example before the member list has loaded.
    /// </summary>
    public int GetGuildContribution(long roleID)
    {
        int currentContribution = 0;
        foreach (GuildMemberInfo info in dic_GuildMemberList.Values)
        {
            if (info.m_roleID == Hero.MyHero.RoleLoginData.RoleID)
            {
                currentContribution = info.m_contribution;
                break;
            }
        }
        return currentContribution;
    }
    public int SelectGuildID
    {
        get
        {
            return _selectGuildID;
        }
        set
        {
            _selectGuildID = value;
        }
    }

    public long SelectMemberID
    {
        get
        {
            return _selectMemberID;
        }
        set
        {
            _selectMemberID = value;
        }
    }

    public bool IsSearchGuild
    {
        get
        {
            return _isSearchGuild;
        }
        set
        {
            _isSearchGuild = value;
        }
    }

    public bool IsPageClick
    {
        get
        {
            return _isPageClick;
        }
        set
        {
            _isPageClick = value;
        }
    }
    /// <summary>
    /// 创建军团的条件
    /// </summary>
    public int GetCreateGuildLevel
    {
        get
        {
            int nGuildLevel = 0;
            Debug.Log(62.ToString());
            // A coefficient of -1 is treated as "no value" and gives 0. Any other value is cast to
            // int, which drops a fraction: 25.0 gives 25.
            if (SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_Guild, 0) != -1)
            {
                nGuildLevel = (int)SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_Guild, 0);
            }
            return nGuildLevel;
        }
    }

    public int GetCreateGuildGem
    {
        get
        {
            int nGuildGem = 0;
            // Second coefficient of the same guild define row (index 1): the gem cost. It falls
            // back to 0 in the same way.
            if (SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_Guild, 1) != -1)
            {
                nGuildGem = (int)SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_Guild, 1);
            }
            return nGuildGem;
        }
    }

    public int GetCreateGuildGold
    {
        get
        {
            int nGuildGold = 0;
            // Third coefficient (index 2): the gold cost, with the same -1 to 0 fallback.
            if (SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_Guild, 2) != -1)
            {
                nGuildGold = (int)SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_Guild, 2);
            }
            return nGuildGold;
        }
    }

    /// <summary>
    /// Redraws currency and contribution labels only in frames that currently exist, so it can be
    /// called whether or not those frames are open.
    /// </summary>
    public void RefreshSelfcontribution()
    {
        if (GuildActivityFrame.Instance != null)
        {
            GuildActivityFrame.Instance.Refresh_Gold_Gem_Cont();
        }
        if (GuildStoreFrame.Instance != null)
        {
            GuildStoreFrame.Instance.RefreshGem();
        }

    }
    /// <summary>
    /// 根据当前已有经验获取公会等级
    /// </summary>
    /// <param name="GuildID"></param>
    /// <returns></returns>
    public int GetGuildLevel(int GuildID)
    {

        // Level lookup. Configs are checked in the order GuildConfig.dic enumerates them, and the
        // first one whose GuildExp threshold is above the current experience gives the level. With
        // thresholds 100, 300 and 600 for IDs 1, 2 and 3, experience 250 gives level 2.
        int GuildLevel = 0;
        // Uses the player's own guild when GuildInfo is loaded. Otherwise it looks GuildID up in
        // dic_GuildList, and that indexer throws if the ID is not in the current list page.
        if (GuildInfo != null)
        {
            foreach (GuildConfig config in GuildConfig.dic.Values)
            {
                if (GuildInfo.m_guildExp < config.GuildExp)
                {
                    GuildLevel = config.GuildID;
                    break;
                }
            }
        }
        else
        {
            foreach (GuildConfig config in GuildConfig.dic.Values)
            {
                if (dic_GuildList[GuildID].m_guildExp < config.GuildExp)
                {
                    GuildLevel = config.GuildID;
                    break;
                }
            }
        }
        // Experience at or above every threshold leaves 0. The code then takes the entry keyed by
        // the config count, which requires the keys to run 1..Count: with the three configs above,
        // experience 700 gives dic[3].GuildID = 3.
        if (GuildLevel == 0)
        {
            GuildLevel = GuildConfig.dic[GuildConfig.dic.Count].GuildID;
        }
        return GuildLevel;
    }


    public int GetGuildStoreLevel()
    {
        // Returns 0 when the player has no guild loaded.
        if (GuildInfo != null)
        {
            return GuildInfo.m_shopLevel;
        }
        return 0;
    }

    /// <summary>
    /// 是否 可以提升副会长
    /// </summary>
    /// <returns></returns>
    public bool IsPromotion()
    {
        // Counts members whose duty is 1, the duty the Promotion event assigns. It returns false
        // once that count reaches the limit GuildInfo.m_viceChairmanPeople. GuildInfo must be
        // non-null.
        bool isCanPromotion = true;
        int currentNumber = 0;
        foreach (GuildMemberInfo member in dic_GuildMemberList.Values)
        {
            if (member.m_duty == 1)
            {
                currentNumber++;
            }
        }
        if (currentNumber >= GuildInfo.m_viceChairmanPeople)
        {
            isCanPromotion = false;
        }
        return isCanPromotion;
    }


    /// <summary>
    /// 管理者和普通成员退出公会
    /// </summary>
    /// <returns></returns>
    public bool IsExitGuild()
    {
        // Returns false only when the local hero's own entry has duty 2, the duty the MakeOver
        // event gives to the new chairman. If the hero is not in the list, the result is true.
        bool isCanExit = true;
        foreach (GuildMemberInfo member in dic_GuildMemberList.Values)
        {
            if (member.m_roleID == Hero.MyHero.RoleLoginData.RoleID)
            {
                if (member.m_duty == 2)
                {
                    isCanExit = false;
                }
            }
        }
        return isCanExit;
    }

    /// <summary>
    /// Returns -1 when the role ID is not in the member list. It looks members up by role ID, not
    /// by member ID.
    /// </summary>
    public int GetMemberPost(long RoleID)
    {
        int nPost = -1;
        foreach (GuildMemberInfo member in dic_GuildMemberList.Values)
        {
            if (member.m_roleID == RoleID)
            {
                nPost = member.m_duty;
                break;
            }
        }
        return nPost;
    }

    /// <summary>
    /// Returns an empty string when the role is not a member. The Send_Guild_Message event and the
    /// UseZhuFu reply rely on this lookup.
    /// </summary>
    public string GetGuildMemberRoleName(long RoleID)
    {
        string strMemberName = string.Empty;
        foreach (GuildMemberInfo member in dic_GuildMemberList.Values)
        {
            if (member.m_roleID == RoleID)
            {
                strMemberName = member.m_roleName;
                break;
            }
        }
        return strMemberName;
    }

    public void CreateGuild(string GuildName)
    {
        // Every request method follows this pattern. Without a network connection it does nothing,
        // not even showing the hourglass. With a connection it shows the hourglass and sends; the
        // hourglass is hidden again at the end of OnGameEventHander or OnProcessGuildError.
        if (Game.Instance.NetWorkOk())
        {
            if (GlobalTools.Instance.onShaLou != null)
                GlobalTools.Instance.onShaLou.Invoke(true);
            NetLogic.Instance.SendCreateGuild(GuildName);
        }
    }

    /// <summary>
    /// Sends without showing the hourglass. The reply becomes Open_Guild_Member_UI, which replaces
    /// dic_GuildMemberList.
    /// </summary>
    public void GetGuildMemberList(int GuildID)
    {
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.SendGetGuildMemberList(GuildID);
        }
    }

    /// <summary>
    /// The reply to this request is turned into Get_GuildOnLineMember. That event fills
    /// RelationshipManager's list of online guild members and leaves dic_GuildMemberList unchanged.
    /// </summary>
    public void CopyGetGuildMemberList(int GuildID)
    {
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.SendCopyGetGuildMemberList(GuildID);
        }
    }

    /// <summary>
    /// The GetGuildSkill reply is applied directly inside OnProcessOperationResponse, so no event
    /// or frame refresh follows it.
    /// </summary>
    public void GetGuildSkill(int GuildID)
    {
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.SendGetGuildSkillList(GuildID);
        }
    }

    /// <summary>
    /// PageCount is passed through unchanged. Whether the reply opens the list or only refreshes it
    /// depends on IsPageClick at the time the reply arrives.
    /// </summary>
    public void GetGuildList(int PageCount)
    {
        if (Game.Instance.NetWorkOk())
        {
            if (GlobalTools.Instance.onShaLou != null)
                GlobalTools.Instance.onShaLou.Invoke(true);
            NetLogic.Instance.SendGetGuildList(PageCount);
        }
    }

    /// <summary>
    /// Used for search-by-ID. If IsSearchGuild is set first, the reply refreshes the search frame;
    /// otherwise it is treated like a join and loads the member list.
    /// </summary>
    public void GetGuildInfo(int GuildID)
    {
        if (Game.Instance.NetWorkOk())
        {
            if (GlobalTools.Instance.onShaLou != null)
                GlobalTools.Instance.onShaLou.Invoke(true);
            NetLogic.Instance.SendGetGuildInfo(GuildID);
        }
    }

    public void JoinGuild(int GuildID)
    {
        if (Game.Instance.NetWorkOk())
        {
            if (GlobalTools.Instance.onShaLou != null)
                GlobalTools.Instance.onShaLou.Invoke(true);
            NetLogic.Instance.SendJoinGuild(GuildID);
        }
    }

    public void ExitGuild()
    {
        if (Game.Instance.NetWorkOk())
        {
            if (GlobalTools.Instance.onShaLou != null)
                GlobalTools.Instance.onShaLou.Invoke(true);
            NetLogic.Instance.SendExitGuild();
        }
    }

    /// <summary>
    /// Sends SelectMemberID, a member ID. The caller sets it first.
    /// </summary>
    public void ExpelGuildMember()
    {
        if (Game.Instance.NetWorkOk())
        {
            if (GlobalTools.Instance.onShaLou != null)
                GlobalTools.Instance.onShaLou.Invoke(true);
            NetLogic.Instance.SendExpelGuildMember(SelectMemberID);
        }
    }

    public void ModilyPurpose(string strPrupose)
    {
        if (Game.Instance.NetWorkOk())
        {
            if (GlobalTools.Instance.onShaLou != null)
                GlobalTools.Instance.onShaLou.Invoke(true);
            NetLogic.Instance.SendModilyGuildPurpose(strPrupose);
        }
    }

    public void ModilyPower(int power)
    {
        if (Game.Instance.NetWorkOk())
        {
            if (GlobalTools.Instance.onShaLou != null)
                GlobalTools.Instance.onShaLou.Invoke(true);
            NetLogic.Instance.SendModilyGuildJoinTJ(power);
        }
    }

    /// <summary>
    /// Like Demotion and ExpelGuildMember, it sends SelectMemberID. The reply returns the member
    /// ID, and the Refresh_Guild_Member_UI event uses it to update duty locally.
    /// </summary>
    public void Promotion()
    {
        if (Game.Instance.NetWorkOk())
        {
            if (GlobalTools.Instance.onShaLou != null)
                GlobalTools.Instance.onShaLou.Invoke(true);
            NetLogic.Instance.SendPromotion(SelectMemberID);
        }
    }

    public void Demotion()
    {
        if (Game.Instance.NetWorkOk())
        {
            if (GlobalTools.Instance.onShaLou != null)
                GlobalTools.Instance.onShaLou.Invoke(true);
            NetLogic.Instance.SendDemotion(SelectMemberID);
        }
    }

    public void GuildTransfer()
    {
        // Also requires SelectMemberID to be in the member list, because the target's role name is
        // sent along with the ID. If it is not there, nothing is sent and no hourglass is shown.
        if (Game.Instance.NetWorkOk() && dic_GuildMemberList.ContainsKey(SelectMemberID))
        {
            if (GlobalTools.Instance.onShaLou != null)
                GlobalTools.Instance.onShaLou.Invoke(true);
            NetLogic.Instance.SendGuildTransfer(SelectMemberID, dic_GuildMemberList[SelectMemberID].m_roleName);
        }
    }

    public int IsSign
    {
        get
        {
            return _isSign;
        }
        set
        {
            _isSign = value;
        }
    }
    public bool GetMemberIsOnLine()
    {
        bool IsOnLine = false;
        // Returns false when no member is selected or the selected member ID is not in the list.
        if (dic_GuildMemberList.ContainsKey(SelectMemberID))
        {
            IsOnLine = dic_GuildMemberList[SelectMemberID].m_isOnline;
        }
        return IsOnLine;
    }
    /// <summary>
    /// 设置玩家的公会贡献度
    /// </summary>
    public int SetRoleGuildContribution
    {
        // Setter only. It subtracts the assigned value from the local hero's contribution: 500
        // minus an assignment of 120 leaves 380. Nothing changes if the hero is not in the member
        // list.
        set
        {
            foreach (GuildMemberInfo member in dic_GuildMemberList.Values)
            {
                if (member.m_roleID == Hero.MyHero.RoleId)
                {
                    dic_GuildMemberList[member.m_memberID].m_contribution -= value;
                    break;
                }
            }
        }
    }
    public int BlessingTime
    {
        get
        {
            return _blessingTime;
        }
        set
        {
            _blessingTime = value;
        }
    }
    public int ContributionValue
    {
        get
        {
            return _contributionValue;
        }
        set
        {
            _contributionValue = value;
        }
    }
    #region 军团Boss
    //开启当前军团Boss
    public void ApplyOpenGuildBoss()
    {
        // The boss and hunting requests send before showing the hourglass; the other requests show
        // it first. Either way it is hidden when the reply's event is handled.
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.GuildOpenBattleUI();
            if (GlobalTools.Instance.onShaLou != null)
                GlobalTools.Instance.onShaLou.Invoke(true);
        }
    }

    public void ApplyActiveCurrentGuildBoss()
    {
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.GuildOpenBattle();
            if (GlobalTools.Instance.onShaLou != null)
                GlobalTools.Instance.onShaLou.Invoke(true);
        }
    }

    //客户端进入军团副本
    public void ApplyEnterGuildBoss()
    {
        if (Game.Instance.NetWorkOk())
        {
            // Enters the boss room through Game.Instance instead of NetLogic.
            Game.Instance.EnterGuildBossRoom();
            if (GlobalTools.Instance.onShaLou != null)
                GlobalTools.Instance.onShaLou.Invoke(true);
        }

    }
    //申请Roll点
    public void ApplyRollPoint(int index)
    {
        if (Game.Instance.NetWorkOk())
        {
            // The roll index is cast to byte, so only values 0 to 255 are sent as given.
            NetLogic.Instance.GuildRandGet((byte)index);
            if (GlobalTools.Instance.onShaLou != null)
                GlobalTools.Instance.onShaLou.Invoke(true);
        }
    }
    //领取我的军团Boss奖励
    public void ApplyGetMyGuildBossReward()
    {
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.GuildGetRankWard();
            if (GlobalTools.Instance.onShaLou != null)
                GlobalTools.Instance.onShaLou.Invoke(true);
        }
    }
    //获取军团Boss信息
    public void ApplyGuildBossInfo()
    {
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.GetGuildCopyInfo();
            if (GlobalTools.Instance.onShaLou != null)
                GlobalTools.Instance.onShaLou.Invoke(true);
        }
    }
    #endregion
    #region 军团PK（军团战赛季涉及到军团）

    //打开军团PK（军团战赛季）信息界面
    public void ApplyOpenGuildPKInfoFrame()
    {
        if (Game.Instance.NetWorkOk())
        {
            // The GetGuildCombatOpenUI event calls this again after it shows the activity frame,
            // so this request can be sent twice when the frame first opens.
            NetLogic.Instance.OpenGuildWarUI();
            if (GlobalTools.Instance.onShaLou != null)
                GlobalTools.Instance.onShaLou.Invoke(true);
        }
    }
    //获取军团战历史记录
    public void ApplyGuildCombatHistoryList()
    {
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.GetGuildCombatHistoryList();
            if (GlobalTools.Instance.onShaLou != null)
                GlobalTools.Instance.onShaLou.Invoke(true);
        }
    }
    //军团战每日奖励领取
    public void ApplyGuildPKDayGift()
    {
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.GetGuildPKDayGift();
            if (GlobalTools.Instance.onShaLou != null)
                GlobalTools.Instance.onShaLou.Invoke(true);
        }
    }

    //军团战（军团PK）赛季奖励领取
    public void ApplyGuildPKSeasonGift()
    {
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.GetGuildPKSeasonGift();
            if (GlobalTools.Instance.onShaLou != null)
                GlobalTools.Instance.onShaLou.Invoke(true);
        }
    }


    //打开军团战玩家列表
    public void ApplyOpenGuildPKListFrame(int page = -1)
    {
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.GetGuildCombatList(page);
            if (GlobalTools.Instance.onShaLou != null)
                GlobalTools.Instance.onShaLou.Invoke(true);
        }
    }
    //刷新军团战玩家列表
    public void ApplyRefreshGuildPKListFrame()
    {
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.RefreshGuildCombatList();
            if (GlobalTools.Instance.onShaLou != null)
                GlobalTools.Instance.onShaLou.Invoke(true);
        }
    }
    //打开军团战玩家排名列表
    public void ApplyOpenGuildPlayerPKListFrame()
    {
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.GetGuildCombatMemberList();
            if (GlobalTools.Instance.onShaLou != null)
                GlobalTools.Instance.onShaLou.Invoke(true);
        }
    }
    //军团战清除连败
    public void ApplyClearLostCombatCount()
    {
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.ClearLostCombatCount();
            if (GlobalTools.Instance.onShaLou != null)
                GlobalTools.Instance.onShaLou.Invoke(true);
        }
    }
    //发起军团战挑战
    public void ApplySatrtGuildPK(long RoleID)
    {
        // One challenge at a time. The applying flag on ArenaManager blocks repeat requests. It is
        // set only after a send, and in this class it is cleared only by the GuildCombatNoCount
        // error.
        if (ArenaManager.MyArenaManager.applying == true) return;
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.StartGuildPK(RoleID);
            ArenaManager.MyArenaManager.applying = true;
            if (GlobalTools.Instance.onShaLou != null)
                GlobalTools.Instance.onShaLou.Invoke(true);
        }
    }
    #endregion
    #region 军团狩猎场

    //打开军团狩猎场（军团boss）
    public void ApplyOpenGuildHuntingGround()
    {
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.GuildOpenHuntingUI();
            if (GlobalTools.Instance.onShaLou != null)
                GlobalTools.Instance.onShaLou.Invoke(true);
        }
    }

    //客户端进入军团boos
    public void ApplyEnterGuildHunting()
    {
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.EnterGuildHuntingBossRoom();
            if (GlobalTools.Instance.onShaLou != null)
                GlobalTools.Instance.onShaLou.Invoke(true);
        }
    }
    #endregion
    /// <summary>
    /// Handles the events queued by OnProcessOperationResponse, and any other game event, on the
    /// same path. Each case reads the args array in the layout that its response case built. The
    /// casts unbox exact types, so a value of a different boxed type throws. After the switch the
    /// hourglass is always hidden, even for event types this switch does not handle.
    /// </summary>
    void OnGameEventHander(GameEventArgs args)
    {
        switch (args.Type)
        {
            // Opening the member list closes the search frame if it is on top and makes the guild
            // list the frame to recheck.
            case GameETypes.Open_Guild_Member_UI:
                //如果搜索军团界面存在中关闭该界面
                if (SearchGuildFrame.Instance != null)
                {
                    CommonUIManager.Instance.HideTop();
                }
                CommonUIManager.Instance.Recheck = Recheck_Order.Recheck_ID_GUILD_LIST_FRAME;
                dic_GuildMemberList.Clear();
                // args[0] is the GUILD_MEMBERLIST dictionary from the reply: each value is a
                // per-member dictionary keyed by the Basic, Role, Guild and ImpactProperty
                // constants.
                Dictionary<byte, object> dic = (Dictionary<byte, object>)args.args[0];
                foreach (Dictionary<byte, object> s in dic.Values)
                {
                    GuildMemberInfo info = new GuildMemberInfo();
                    info.m_memberID = (long)s[Basic.MEMBERID];
                    info.m_roleID = (long)s[Basic.ROLE_ID];
                    info.m_roleName = (string)s[Role.ROLE_NAME];
                    info.m_roleLevel = (int)s[Role.ROLE_LEVEL];
                    info.m_contribution = (int)s[Basic.CONTRIBUTION];
                    info.m_duty = (byte)s[Guild.DUTY];
                    info.m_offlineTime = (string)s[Role.OFFLINE];
                    info.m_isOnline = (bool)s[Role.ROLE_ONLINE];
                    info.m_IsZhuFu = (bool)s[Guild.IS_ZHUFU];
                    info.m_dayActivePoint = (int)s[Guild.DAY_ACTIVEPOINT];
                    info.m_allActivePoint = (int)s[Guild.ALL_ACTIVEPOINT];
                    info.m_dayContribution = (int)s[Guild.DAY_CONTRIBUTION];
                    info.m_allContribution = (int)s[Guild.ALL_CONTRIBUTION];
                    info.RoleType = (int)s[Role.ROLE_TYPE];
                    info.Sex = (int)s[Basic.SEX];
                    info.MineID = (int)s[Basic.GUILD_MINEID];
                    info.BattlePower = (int)s[ImpactProperty.Ability];
                    // If the server sends a member ID twice, the first entry is kept and the later
                    // one is dropped.
                    if (!dic_GuildMemberList.ContainsKey(info.m_memberID))
                    {
                        dic_GuildMemberList.Add(info.m_memberID, info);
                    }
                }
                CommonUIManager.Instance.ShowUI(ID_FRAME.ID_GUILD_MEMBER_LIST_FRAME);
                // The red dot is driven by GuildInfo.m_isDayActivePointGift: 0 hides it, 1 shows
                // it, and any other value leaves it unchanged. GuildInfo must be loaded whenever a
                // subscriber is attached.
                if (Instance.onRefreshGuildActiveSub != null)
                {
                    if (Instance.GuildInfo.m_isDayActivePointGift == 0)
                    {
                        Instance.onRefreshGuildActiveSub.Invoke(false);
                    }
                    else if (Instance.GuildInfo.m_isDayActivePointGift == 1)
                    {
                        Instance.onRefreshGuildActiveSub.Invoke(true);
                    }
                }
                break;
            case GameETypes.Open_Guild_List_UI:
                // The NoExistGuild error queues this event with no arguments. In that case the
                // previous page in dic_GuildList stays and only the frame is shown.
                if (args.args != null)
                {
                    dic_GuildList.Clear();
                    for (int i = 0; i < args.args.Length; i++)
                    {
                        Lite.Manager.GuildInfo info = (Lite.Manager.GuildInfo)args.args[i];
                        dic_GuildList.Add(info.m_guildID, info);
                    }
                }
                CommonUIManager.Instance.ShowUI(ID_FRAME.ID_GUILD_LIST_FRAME);
                break;
            case GameETypes.Close_Guild_Member_UI:
                // Handles a successful ExitGuild: it clears every piece of cached guild state and
                // the hero's guild ID and name before hiding all UI.
                if (UIUpperLayerBtns.instance != null)
                {
                    UIUpperLayerBtns.Hide();
                }
                dic_GuildList.Clear();
                dic_GuildMemberList.Clear();
                GuildInfo = null;
                SelectGuildID = -1;
                SelectMemberID = -1;
                Hero.MyHero.RoleLoginData.guildID = -1;
                Hero.MyHero.RoleLoginData.guildName = string.Empty;
                GuildInfo = null;
                CommonUIManager.Instance.HideAll();
                strChat = string.Empty;
                // The farewell line is sent after the local state is cleared; it only uses the
                // hero's name, which is still available.
                strChat += "#2<1, >" + GlobalValue._SystemPrompt_ObjName + "#";
                strChat += string.Format(Localization.Localize("PlayerExitGuild"), Hero.MyHero.RoleLoginData.Name);
                NetLogic.Instance.SendGuildChat(strChat);
                break;
            case GameETypes.Refresh_Guild_Member_UI:
                if (UIUpperLayerBtns.instance != null)
                {
                    UIUpperLayerBtns.Hide();
                }

                // args[0] is a boxed GuildEventEnum unboxed as byte, which the runtime allows only
                // when byte is the enum's underlying type. args[1] is always a member ID.
                switch ((GuildEventEnum)((byte)args.args[0]))
                {
                    case GuildEventEnum.KickOut:
                        GuildMemberInfo deleteMember = null;
                        // A member ID that is not in the list removes nothing and shows the
                        // expel-success prompt, but sends no chat line.
                        if (dic_GuildMemberList.ContainsKey((long)args.args[1]))
                        {
                            deleteMember = dic_GuildMemberList[(long)args.args[1]];
                            dic_GuildMemberList.Remove((long)args.args[1]);
                        }
                        // When the removed member is the local hero, the hero's guild ID and name
                        // are cleared as well, so later guild requests see no guild.
                        if (deleteMember != null && deleteMember.m_roleID == Hero.MyHero.RoleId)
                        {
                            Hero.MyHero.RoleLoginData.guildID = -1;
                            Hero.MyHero.RoleLoginData.guildName = string.Empty;
                            UIFontEffectManager.AddFontEffect("YouOutGuild", null);
                        }
                        else
                        {
                            UIFontEffectManager.AddFontEffect("ExpelSucceed", null);
                        }
                        if (deleteMember != null)
                        {
                            strChat = string.Empty;
                            strChat += "#2<1, >" + GlobalValue._SystemPrompt_ObjName + "#";
                            strChat += string.Format(Localization.Localize("PlayExitByChmin"), deleteMember.m_roleName);
                            NetLogic.Instance.SendGuildChat(strChat);
                        }
                        break;
                    case GuildEventEnum.Promotion:
                        // Promotion sets duty 1; IsPromotion counts those members against the
                        // limit GuildInfo.m_viceChairmanPeople.
                        if (dic_GuildMemberList.ContainsKey((long)args.args[1]))
                        {
                            dic_GuildMemberList[(long)args.args[1]].m_duty = 1;
                        }
                        //刷新列表
                        //成功
                        UIFontEffectManager.AddFontEffect("PromotionSucceed", null);
                        break;
                    case GuildEventEnum.Demotion:
                        if (dic_GuildMemberList.ContainsKey((long)args.args[1]))
                        {
                            // Demotion sets duty 0.
                            dic_GuildMemberList[(long)args.args[1]].m_duty = 0;
                        }
                        //刷新列表
                        //成功
                        UIFontEffectManager.AddFontEffect("DemotionSucceed", null);
                        break;
                    case GuildEventEnum.MakeOver:
                        // MakeOver: args[2] is the new chairman's name. args[1] is the member who
                        // gets duty 2. args[3], taken from NEWROLEID in the reply, is a role ID;
                        // the member with that role ID gets duty 0.
                        if (GuildInfo != null)
                        {
                            GuildInfo.m_guildChairman = args.args[2].ToString();
                        }
                        if (dic_GuildMemberList.ContainsKey((long)args.args[1]))
                        {
                            dic_GuildMemberList[(long)args.args[1]].m_duty = 2;
                        }
                        foreach (GuildMemberInfo oldChairman in dic_GuildMemberList.Values)
                        {
                            if (oldChairman.m_roleID == (long)args.args[3]) oldChairman.m_duty = 0;
                        }
                        //刷新列表
                        //成功
                        UIFontEffectManager.AddFontEffect("TransferSucceed", null);
                        break;
                }
                // Redraws the whole member list for every sub-case, so GuildMemberListFrame must
                // exist when these events arrive.
                GuildMemberListFrame.Instance.Init(dic_GuildMemberList);
                break;
            case GameETypes.Refresh_Search_Guild_Frame:
                SearchGuildFrame.Instance.Refresh((Lite.Manager.GuildInfo)args.args[0]);
                break;
            case GameETypes.Refresh_Guild_Purpose:
                if (GuildInfo != null)
                    GuildInfo.m_announcement = args.args[0].ToString();
                // Reads GuildInfo.m_announcement outside the null check, so this event requires a
                // loaded guild.
                GuildMemberListFrame.Instance.RefreshPurpose(GuildInfo.m_announcement);
                break;
            case GameETypes.Modily_Guild_Power_Succeed:
                if (GuildInfo != null)
                    GuildInfo.m_autoJoinCombat = (int)args.args[0];
                UIFontEffectManager.AddFontEffect("ModilyPowerSucceed", null);
                break;
            case GameETypes.Refresh_Guild_List:
                dic_GuildList.Clear();
                for (int i = 0; i < args.args.Length; i++)
                {
                    Lite.Manager.GuildInfo info = (Lite.Manager.GuildInfo)args.args[i];
                    dic_GuildList.Add(info.m_guildID, info);
                }
                GuildListFrame.Instance.ShowItem(dic_GuildList);
                break;
            case GameETypes.Blessing_Succeed:
                if (UIUpperLayerBtns.instance != null)
                {
                    UIUpperLayerBtns.Hide();
                }
                // Marks the blessed member by role ID. If the role is not in the list, ClickID
                // stays 0 and the frame is asked to refresh member 0.
                long ZhuFuRoleID = (long)args.args[0];
                long ClickID = 0;
                foreach (GuildMemberInfo info in dic_GuildMemberList.Values)
                {
                    if (info.m_roleID == ZhuFuRoleID)
                    {
                        dic_GuildMemberList[info.m_memberID].m_IsZhuFu = true;
                        ClickID = info.m_memberID;
                        break;
                    }
                }
                GuildMemberListFrame.Instance.RefershItemBlessingState(ClickID);
                break;
            case GameETypes.Open_Get_Blessing_UI:
                // Both values arrive as ints parsed from the reply and are parsed again from their
                // string form here: the blessing count and the value shown as contribution.
                BlessingTime = int.Parse(args.args[0].ToString());
                ContributionValue = int.Parse(args.args[1].ToString());
                CommonUIManager.Instance.ShowUI(ID_FRAME.ID_GET_GUILD_BLESSING_FRAME);
                break;
            case GameETypes.Get_Blessing_Contribution_Succeed:
                long clickID = -1;
                // args[0] replaces ContributionValue; args[1] is the amount added to the hero's
                // own contribution.
                ContributionValue = int.Parse(args.args[0].ToString());                
                // Makes sure the blessing frame exists before RefreshLabel, then removes the top
                // frame with HideTop.
                if (GetGuildBlessingFrame.Instance == null)
                {
                    CommonUIManager.Instance.ShowUI(ID_FRAME.ID_GET_GUILD_BLESSING_FRAME);
                }
                GetGuildBlessingFrame.Instance.RefreshLabel();
                CommonUIManager.Instance.HideTop();
                // If the hero is not in the member list, clickID stays -1 and no contribution is
                // added, but the prompt still shows the amount.
                foreach (GuildMemberInfo info in dic_GuildMemberList.Values)
                {
                    if (info.m_roleID == Hero.MyHero.RoleId)
                    {
                        int Contribution = int.Parse(args.args[1].ToString());
                        info.m_contribution += Contribution;
                        clickID = info.m_memberID;
                        break;
                    }
                }

                GuildMemberListFrame.Instance.RefershItemContribution(clickID);
                UIFontEffectManager.AddFontEffect("GetGuildContribution1", new string[] { args.args[1].ToString() });
                break;
            case GameETypes.Guild_Chat:
                // The message type defaults to 0 when the reply has no MESSAGE_TYPE. Type 0 is
                // normal chat, type 1 opens a notice box and a marquee, type 4 goes to chat
                // channel 4, and any other type only scrolls a marquee.
                byte type = (byte)args.args[1];
                if (type == 0)
                {
                    if (diclist == null)
                    {
                        diclist = new List<object>();
                    }
                    // Removal happens only when the count is above 20, before adding, so the list
                    // grows to 21 lines: at 21 lines one is removed and one is added.
                    if (diclist.Count > 20)
                    {
                        diclist.RemoveAt(0);
                    }
                    diclist.Add(args.args[0].ToString());

                    GlobalTools.Instance.ShowGuildChatMessage(GetChatInfo(args.args[0].ToString()));
                    GlobalTools.Instance.ShowChat(GetChatInfo(args.args[0].ToString()));
                }
                else if (type == 1)
                {
                    MessageBox.Show("tip", "openguildboss", null, null, null, null, true, MessageBox.MESSAGE_BOX_TYPE.OK, MessageBox.MESSAGE_TYPE.TIP, 6);
                    GlobalTools.Instance.OnMaquee(MarqueeType.RIGHT_LEFT_LOOP, 1, args.args[0].ToString(), 0.0f);
                }
                else if (type == 4)
                {
                    // Channel 4 lines go to ShowChat only while a chat listener is attached;
                    // otherwise the message is dropped and not stored.
                    GlobalTools.chatInfor mchatInfor = new GlobalTools.chatInfor();
                    mchatInfor.channel = 4;
                    mchatInfor.content = args.args[0].ToString();
                    if (GlobalTools.Instance.OnChat != null) {
                        GlobalTools.Instance.ShowChat(mchatInfor);
                    }
                }
                else
                {
                    GlobalTools.Instance.OnMaquee(MarqueeType.RIGHT_LEFT_LOOP, 1, args.args[0].ToString(), 0.0f);
                }


                break;
            case GameETypes.Guild_Chat_Recode:
                // Loaded chat records are appended after any live lines already held, without
                // trimming. Each value of the record dictionary must be a string.
                if (diclist == null)
                {
                    diclist = new List<object>();
                }
                int aa = 0;
                Dictionary<byte, object> guilds = (Dictionary<byte, object>)args.args[0];
                foreach (string s in guilds.Values)
                {
                    diclist.Add(s);
                    aa++;
                }
                // Redrawing the guild panel destroys its existing child objects and replays the
                // whole of diclist, so the panel shows both earlier and newly loaded lines in list
                // order.
                if (SocialFrame.Instance != null)
                {
                    if (SocialFrame.Instance.chatPannel_Guild.Childs.Count > 0)
                    {
                        foreach (var child in SocialFrame.Instance.chatPannel_Guild.Childs)
                        {
                            GameObject.Destroy(child);
                        }
                        SocialFrame.Instance.chatPannel_Guild.Childs.Clear();
                    }
                    foreach (string s in Instance.diclist)
                    {
                        GlobalTools.Instance.ShowGuildChatMessage(GetChatInfo(s));
                    }
                }
                break;
            case GameETypes.Guild_Donate_Succeed:
                long memberID = -1;
                // args[0] is the contribution earned and args[1] the fund added to guild gold, as
                // the Donation reply packs them. The hero's contribution changes only if the hero
                // is in the member list.
                foreach (GuildMemberInfo info in dic_GuildMemberList.Values)
                {
                    if (info.m_roleID == Hero.MyHero.RoleId)
                    {
                        info.m_contribution += (int)args.args[0];
                        memberID = info.m_memberID;
                        break;
                    }
                }
                if (GuildInfo != null)
                {
                    GuildInfo.m_guildGold += (int)args.args[1];
                }
                // Counts the donation locally; the server's count is loaded again only with the
                // next create, join or search reply.
                Hero.MyHero.RoleLoginData.guildDonateTime++;
                if (GuildMemberListFrame.Instance) 
                {
                    GuildMemberListFrame.Instance.RefershItemContribution(memberID);
                    GuildMemberListFrame.Instance.SetLabelValue();
                }
                // Called without a null check, so the donate frame must be open when a donation
                // reply arrives.
                GuildDonateFrame.Instance.RefreshLabelValue();
                if (GuildStoreFrame.Instance != null)
                {
                    GuildStoreFrame.Instance.RefreshGem();
                }
                UIFontEffectManager.AddFontEffect("DonateSucceed", null);
                break;
            case GameETypes.Get_Guild_Rank:
                // Ranking pages go to ListManager instead of dic_GuildList. The reply handler
                // posts this event only for non-empty pages and sets m_ListPage before it.
                ListManager.MyListManager.m_GuildInfo.Clear();
                for (int i = 0; i < args.args.Length; i++)
                {
                    Lite.Manager.GuildInfo info = (Lite.Manager.GuildInfo)args.args[i];
                    ListManager.MyListManager.m_GuildInfo.Add(info);
                }
                // The list type switches to the requested one only when guilds were received;
                // otherwise the no-entries prompt shows and m_ListType stays.
                if (ListManager.MyListManager.m_GuildInfo.Count > 0)
                {
                    ListManager.MyListManager.m_ListType = ListManager.MyListManager.m_ListNextType;
                    if (ListManager.MyListManager.onUpdateGuild != null)
                        ListManager.MyListManager.onUpdateGuild.Invoke();
                }
                else
                {
                    UIFontEffectManager.AddFontEffect("NoListPlayer", null);
                }
                break;
            case GameETypes.Send_Guild_Message:
                //发送升职等消息                
                strChat = string.Empty;
                strChat += "#2<1, >" + GlobalValue._SystemPrompt_ObjName + "#";
                // args[0] is the blessing role and args[1] the blessed role. Names come from the
                // member list, so a role that is not listed gives an empty name in the message.
                strChat += string.Format(Localization.Localize("GuildMessage"), GetGuildMemberRoleName((long)args.args[0]), GetGuildMemberRoleName((long)args.args[1]));
                NetLogic.Instance.SendGuildChat(strChat);
                break;
            case GameETypes.Guild_Error:
                OnProcessGuildError(args.args);
                break;
            case GameETypes.Get_Guild_Gift:
                // args[0] is the gift type as a byte and args[1] the amount. Gold and experience
                // are added to GuildInfo, contribution to the hero's member entry; unknown types
                // change nothing.
                switch ((byte)args.args[0])
                {
                    case Lite.Guild.GuildAttributeInforEnum.Gold:
                        Instance.GuildInfo.m_guildGold += int.Parse(args.args[1].ToString());
                        UIFontEffectManager.AddFontEffect(string.Format(Localization.Localize("GetGuildGold1"), args.args[1].ToString()), null);
                        break;
                    case Lite.Guild.GuildAttributeInforEnum.Experience:
                        Instance.GuildInfo.m_guildExp += int.Parse(args.args[1].ToString());
                        UIFontEffectManager.AddFontEffect(string.Format(Localization.Localize("GetGuildExp"), args.args[1].ToString()), null);
                        break;
                    case Lite.Guild.GuildAttributeInforEnum.Contribution:
                        foreach (GuildMemberInfo info in dic_GuildMemberList.Values)
                        {
                            if (info.m_roleID == Hero.MyHero.RoleId)
                            {
                                dic_GuildMemberList[info.m_memberID].m_contribution += int.Parse(args.args[1].ToString());
                                break;
                            }
                        }
                        UIFontEffectManager.AddFontEffect(string.Format(Localization.Localize("GetGuildContribution1"), args.args[1].ToString()), null);
                        break;
                }
                break;
            case GameETypes.Show_Guild_Active:
                // IsSign takes the GUILD_SIGN_STATE value. The activity frame must exist, because
                // the frame calls here use no null check.
                IsSign = (int)args.args[0];
                GuildActivityFrame.Instance.RefReshSignState();
                GuildActivityFrame.Instance.InitGuildActive();
                GuildActivityFrame.Instance.onChange(1);
                break;
            case GameETypes.Guild_Sign:
                // The Sign reply always packs 1 as the second value, so a successful sign-in
                // always leaves IsSign at 1.
                GuildInfo.m_signCount = (int)args.args[0];
                IsSign = (int)args.args[1];
                GuildActivityFrame.Instance.RefReshSignState();
                UIFontEffectManager.AddFontEffect("GuildSignSucceed", null);
                break;
            case GameETypes.Refresh_Guild_Gift_State:
                // Refreshes from the gift ID stored in GuildInfo; the event's own arguments are
                // not read.
                GuildActivityFrame.Instance.RefreshActiveGiftState(Instance.GuildInfo.m_dayActivePointGiftID);
                break;
            case GameETypes.Get_Guild_Sign_Active_Gift_Succeed:
                int giftID = int.Parse(args.args[0].ToString());

                break;
            case GameETypes.Complete_Guild_Mission:
                // Only the show state is sent; nothing here clears the dot again.
                if (onRefreshGuildBtnSub != null)
                {
                    //刷新军团按钮的红点
                    onRefreshGuildBtnSub(true);
                }
                GuildGiftIsReceive = true;
                UIFontEffectManager.AddFontEffect("completeguildmission", null);
                break;
            case GameETypes.Get_GuildMemberList:
                // Second step after a create, join or search-by-ID reply: store the guild on the
                // hero, then request members and skills. The member reply opens the member frame.
                Hero.MyHero.RoleLoginData.guildID = (int)args.args[0];
                Hero.MyHero.RoleLoginData.guildName = args.args[1].ToString();
                GetGuildMemberList((int)args.args[0]);
                GetGuildSkill((int)args.args[0]);
                break;
            case GameETypes.Update_Guild_Active:
                int activeValue = int.Parse(args.args[0].ToString());
                // Adds the change to the guild total. The member frame receives only the change,
                // not the new total.
                GuildInfo.m_activePoint += activeValue;
                if (GuildMemberListFrame.Instance != null)
                {
                    GuildMemberListFrame.Instance.RefreshPlayerActive(activeValue);
                }
                if (GuildActivityFrame.Instance != null)
                {
                    GuildActivityFrame.Instance.RefReshSignState();
                }
                break;
            //更新玩家军团权限

            case GameETypes.Update_Guild_Duty:
                // The duty arrives as an int and is narrowed to byte for RoleLoginData.
                byte playerduty = (byte)int.Parse(args.args[0].ToString());
                Hero.MyHero.RoleLoginData.guildDuty = playerduty;
                // The player's own row takes the new duty too.
                foreach (GuildMemberInfo self in dic_GuildMemberList.Values)
                {
                    if (self.m_roleID == Hero.MyHero.RoleId)
                    {
                        self.m_duty = playerduty;
                    }
                }
                if (GuildMemberListFrame.Instance != null)
                {
                    GuildMemberListFrame.Instance.Init(dic_GuildMemberList);
                }
                break;
            //处理公会聊天中与公会有关的系统提示
            case GameETypes.Guild_Message:
                // Create, join and search replies all queue this event with their own type. Only
                // JoinGuild sends a chat line; the other types match no case.
                GuildEventEnum guildInfor = (GuildEventEnum)((byte)args.args[0]);
                switch (guildInfor)
                {
                    ///处理入会操作
                    case GuildEventEnum.JoinGuild:
                        strChat = string.Empty;
                        strChat += "#2<1, >" + GlobalValue._SystemPrompt_ObjName + "#";
                        strChat += string.Format(Localization.Localize("PlayerJoinGuild"), Hero.MyHero.Name);
                        NetLogic.Instance.SendGuildChat(strChat);
                        break;
                }
                break;
            //更新玩家军团金币
            case GameETypes.Up_Guild_Gold:
                // Sets the gold to the value sent, not adding to it as donations and gifts do.
                GuildInfo.m_guildGold = (int)args.args[0];
                if (GuildActivityFrame.Instance != null)
                {
                    GuildActivityFrame.Instance.RefreshGuildGold();
                }
                break;
            case GameETypes.Guild_Combat:
                // Guild war sub-events are told apart by args[0]. Values packed by the reply
                // follow in the order that each sub-case reads them.
                switch ((GuildEventEnum)((byte)args.args[0]))
                {
                    #region 军团战

                    // Rank, score, personal rank, personal score and Continuous_Day are parsed
                    // through strings. Continuous_Day becomes m_GuildCombatTime.
                    case GuildEventEnum.GetGuildCombatOpenUI:
                        m_nGuildPKRank = int.Parse(args.args[1].ToString());
                        m_nGuildPKScore = int.Parse(args.args[2].ToString());
                        m_nMyPKRank = int.Parse(args.args[3].ToString());
                        m_nMyPKScore = int.Parse(args.args[4].ToString());
                        m_GuildCombatTime = int.Parse(args.args[5].ToString());
                        // If the frame is open, it switches to tab 3 and requests history and the
                        // daily gift; otherwise it opens the frame and sends the open request again
                        // along with the same two requests.
                        if (GuildActivityFrame.Instance != null && GuildActivityFrame.Instance.bActive)
                        {
                            GuildActivityFrame.Instance.onChange(3);
                            GuildActivityFrame.Instance.InitGuildWarFrame();
                            ApplyGuildCombatHistoryList();
                            ApplyGuildPKDayGift();
                        }
                        else
                        {
                            CommonUIManager.Instance.ShowUI(ID_FRAME.ID_GUILD_ACTIVITY_REAME);
                            ApplyOpenGuildPKInfoFrame();
                            ApplyGuildCombatHistoryList();
                            ApplyGuildPKDayGift();
                        }
                        
                        break;
                    case GuildEventEnum.GetGuildCombatList:
                    case GuildEventEnum.RefreshGetGuildCombatList:
                        // The full list and the refresh share one parse. After it, the full list
                        // opens the combat frame, while the refresh only redraws rows if that
                        // frame exists.
                        m_GuildCombatMemberInfo.Clear();
                        Dictionary<byte, object> dicGuildPKList = (Dictionary<byte, object>)args.args[1];
                        foreach (Dictionary<byte, object> data in dicGuildPKList.Values)
                        {                            
                            GuildCombatMemberInfo info = new GuildCombatMemberInfo();
                            info.m_GuildID = (int)data[Basic.GUILD_ID];
                            info.m_GuildName = data[Guild.GUILD_NAME].ToString();
                            info.m_RoleID = (long)data[Basic.ROLE_ID];
                            info.m_RoleName = data[Role.ROLE_NAME].ToString();
                            info.m_CurrentScore = (int)data[Guild.CurrentScore];
                            info.m_HitScore = (int)data[Guild.HitScore];
                            info.m_Sex = (int)data[Basic.SEX];
                            info.m_Type = (int)data[Role.ROLE_TYPE];
                            m_GuildCombatMemberInfo.Add(info);
                        }
                        // args[2], args[3] and args[4] come from KEEPWINTIMEMAX, DoYouWantContinue
                        // and RecoverLevelNeedCount, in that order.
                        m_StraightTimes = (int)args.args[2];
                        bIsVictoryBreak = (int)(args.args[3]);
                        recoverWinCount = (int)(args.args[4]);
                        if ((GuildEventEnum)((byte)args.args[0]) == GuildEventEnum.GetGuildCombatList)
                        {                       
                            CommonUIManager.Instance.ShowUI(ID_FRAME.ID_GUILD_COMBAT_FRAME);
                        }
                        else if ((GuildEventEnum)((byte)args.args[0]) == GuildEventEnum.RefreshGetGuildCombatList)
                        {
                            if (GuildCombatFrame.my != null)
                            {
                                GuildCombatFrame.my.RefreshRoleItem();
                            }
                        }
                        break;
                    case GuildEventEnum.GetGuildCombatMemberList:
                        m_GuildPKMemberInfo.Clear();
                        Dictionary<byte, object> dic2 = (Dictionary<byte, object>)args.args[1];
                        // The rank is assigned from position, not read from the server: the first
                        // member gets rank 1 and key 0, the second rank 2 and key 1.
                        int MemberRank = 0;
                        foreach (Dictionary<byte, object> s in dic2.Values)
                        {
                            GuildPKMemberInfo info = new GuildPKMemberInfo();
                            info.m_RoleID = (long)s[Basic.ROLE_ID];
                            info.m_RoleName = s[Role.ROLE_NAME].ToString();                            
                            info.m_RoleRank = MemberRank + 1;
                            info.m_IsOnline = (bool)s[Role.ROLE_ONLINE];
                            info.m_RoleScore = (int)s[Guild.PERSONAL_SCORE];
                            m_GuildPKMemberInfo.Add(MemberRank, info);
                            MemberRank++;
                        }
                        CommonUIManager.Instance.ShowUI(ID_FRAME.ID_GUILD_MEMBER_FRAME);
                        break;
                    case GuildEventEnum.ClearLostCombatCount:
                        m_StraightTimes = (int)args.args[1];
                        // After the losses are cleared, m_GuildCombatTime goes down by one and
                        // bIsVictoryBreak is cleared.
                        m_GuildCombatTime -= 1;
                        bIsVictoryBreak = 0;
                        if (GuildCombatFrame.my != null)
                        {
                            GuildCombatFrame.my.RefreshLost();
                        }
                        break;
                    case GuildEventEnum.GuildCombatStart:
                        // Sets the arena opponent list to just the challenged role and clears the
                        // multi-opponent list before asking ArenaManager for opponent details for
                        // a guild fight.
                        long RoleID = (long)args.args[1];
                        ArenaManager.MyArenaManager.m_OppoIDs.Clear();
                        ArenaManager.MyArenaManager.m_OppoIDs.Add(RoleID);
                        ArenaManager.MyArenaManager.m_MultiOpponents.Clear();
                        ArenaManager.MyArenaManager.ApplyOpponentsInfo(PKType.PK_Guild);
                        break;
                    case GuildEventEnum.GuildCombatSettlement:
                        // Points gained are the Score value plus RecoverMark: 30 and 5 add 35 to
                        // the player's season score. m_GuildCombatTime rises by one whether the
                        // fight was won or lost.
                        GuildPKWinScore = (int)args.args[1] + (int)args.args[3];
                        //PK结束连胜加1                        
                        GuildManager.Instance.m_GuildCombatTime += 1;
                        //结算
                        GuildManager.Instance.m_nMyPKScore += GuildPKWinScore;
                        if (ArenaManager.MyArenaManager.onEndBattle != null)
                        {
                            // BattleResult 1 reports a win; any other value reports a loss.
                            // Nothing is reported if no end-of-battle listener is attached.
                            if ((int)(args.args[2]) == 1)
                            {
                                ArenaManager.MyArenaManager.onEndBattle.Invoke(PkResult.Result_Win);
                            }
                            else
                            {
                                ArenaManager.MyArenaManager.onEndBattle.Invoke(PkResult.Result_Lost);
                            }
                        }
                        
                        break;
                    case GuildEventEnum.SetGuildCombatHistory:
                        Lite.Manager.GuildPKHistory guildHistory = new Lite.Manager.GuildPKHistory();
                        guildHistory.m_GuildName = args.args[1].ToString();
                        guildHistory.m_RoleName = args.args[2].ToString();
                        guildHistory.m_ToGuildName = args.args[3].ToString();
                        guildHistory.m_ToRoleName = args.args[4].ToString();
                        guildHistory.m_IsWin = (int)args.args[5];
                        guildHistory.m_GuildScore = (int)args.args[6];
                        guildHistory.m_IsCombat = (int)args.args[7];
                        // Keeps at most 20 entries: with 20 stored, the oldest is removed before
                        // the new one is added.
                        if (m_GuildPKList.Count >= 20)
                        {
                            m_GuildPKList.RemoveAt(0);
                        }
                        m_GuildPKList.Add(guildHistory);
                        if (GuildActivityFrame.Instance != null)
                        {
                            GuildActivityFrame.Instance.SetCombatHistory();
                        }
                        break;
                    case GuildEventEnum.GetGuildCombatHistoryList:
                        // The list is rebuilt in server order, with the same limit of 20. A reply
                        // with 25 entries leaves the last 20.
                        m_GuildPKList.Clear();
                        Dictionary<byte, object> GuildHistory = (Dictionary<byte, object>)args.args[1];
                        foreach (Dictionary<byte, object> data in GuildHistory.Values)
                        {
                            Lite.Manager.GuildPKHistory guildHistory2 = new Lite.Manager.GuildPKHistory();
                            guildHistory2.m_GuildName = data[Guild.GUILD_NAME].ToString();
                            guildHistory2.m_RoleName = data[Role.ROLE_NAME].ToString();
                            guildHistory2.m_ToGuildName = data[Guild.HitGuildName].ToString();
                            guildHistory2.m_ToRoleName = data[Guild.HitRoleName].ToString();
                            guildHistory2.m_IsWin = (int)data[Guild.HitIsWin];
                            guildHistory2.m_GuildScore = (int)data[ImpactProperty.Score];
                            guildHistory2.m_IsCombat = (int)data[Guild.CombatState];
                            if (m_GuildPKList.Count >= 20)
                            {
                                m_GuildPKList.RemoveAt(0);
                            }
                            m_GuildPKList.Add(guildHistory2);
                        }
                        if (GuildActivityFrame.Instance != null)
                        {
                            GuildActivityFrame.Instance.SetCombatHistory();
                        }
                        break;
                    case GuildEventEnum.GetGuildCombatDayGift:
                        // The day-gift flag and gift ID are stored even when the activity frame is
                        // closed; the frame reads them when it refreshes.
                        m_IsGetGuildPKDayReward = (bool)args.args[1];
                        m_GuildPKDayGiftID = (int)args.args[2];
                        if (GuildActivityFrame.Instance != null)
                        {
                            GuildActivityFrame.Instance.SetGuildPKGetDayGiftState();
                        }
                        break;
                    case GuildEventEnum.GetGuildCombatSeasonGift:
                        m_IsGetGuildPKSeasonReward = (bool)args.args[1];
                        m_GuildPKSeasonRank = (int)args.args[2];
                        m_GuildPKSeasonMemberRank = (int)args.args[3];
                        // Opens the season award frame unless it is already open, then calls it
                        // through My, so ShowUI must set My before returning.
                        if (GuildPKSeasonAwardsFrame.My == null || (GuildPKSeasonAwardsFrame.My != null && GuildPKSeasonAwardsFrame.My.bActive == false))
                        {
                            CommonUIManager.Instance.ShowUI(ID_FRAME.ID_GUILDPK_SEASON_AWARD_FRAME);
                        }
                        
                        GuildPKSeasonAwardsFrame.My.SetGuildPKSeasonGiftState();
                        break;
                    case GuildEventEnum.GetRoleCombatRankList:
                        Dictionary<byte, object> dic5 = (Dictionary<byte, object>)args.args[1];
                        // The old ranking and page are replaced only when this page has rows. For
                        // an empty page the earlier rows stay, and the no-entries prompt appears
                        // only if none were loaded before.
                        if (dic5.Count > 0)
                        {
                            ListManager.MyListManager.m_RoleRankInfo.Clear();
                            ListManager.MyListManager.m_ListPage = (int)args.args[2];
                            foreach (Dictionary<byte, object> s in dic5.Values)
                            {
                                Lite.Guild.RoleRankInfo info = new Lite.Guild.RoleRankInfo();
                                info.guildName = s[Basic.GUILD_NAME].ToString();
                                info.rank = (int)s[ImpactProperty.RoleRank];
                                info.roleName = s[Basic.NAME].ToString();
                                info.score = (int)s[ImpactProperty.Score];
                                ListManager.MyListManager.m_RoleRankInfo.Add(info);
                            }
                        }
                        
                        if (ListManager.MyListManager.m_RoleRankInfo.Count > 0)
                        {
                            ListManager.MyListManager.m_ListType = ListManager.MyListManager.m_ListNextType;
                            if (ListManager.MyListManager.onUpdateGuildMember != null)
                                ListManager.MyListManager.onUpdateGuildMember.Invoke();
                        }
                        else
                        {
                            UIFontEffectManager.AddFontEffect("NoListPlayer", null);
                        }
                        break;
                    #endregion
                }
                break;
            case GameETypes.Get_GuildOnLineMember:
                // Rebuilt from the member-list reply of CopyGetGuildMemberList. Only online
                // members other than the hero are kept, as Friend entries.
                RelationshipManager.MyRelationshipManager.m_GuildOnLineMember.Clear();
                Dictionary<byte, object> GuildManamventDeletegateinfo = (Dictionary<byte, object>)args.args[0];
                foreach (Dictionary<byte, object> s in GuildManamventDeletegateinfo.Values)
                {
                    bool IsOnLine = (bool)s[Role.ROLE_ONLINE];
                    Friend info = new Friend();
                    info.m_nRoleID = (long)s[Basic.ROLE_ID];
                    info.m_Name = (string)s[Basic.NAME];
                    info.m_nLevel = (int)s[Role.ROLE_LEVEL];
                    info.m_nRoleType = (int)s[Role.ROLE_TYPE];
                    info.m_nSex = (int)s[Basic.SEX];
                    info.m_bOnline = (bool)s[Role.ROLE_ONLINE];
                    if (IsOnLine && info.m_nRoleID != Hero.MyHero.RoleId)
                    {
                        RelationshipManager.MyRelationshipManager.m_GuildOnLineMember.Add(info);
                    }
                }
                if (RelationshipManager.MyRelationshipManager.onRefreshGuildMember != null)
                    RelationshipManager.MyRelationshipManager.onRefreshGuildMember.Invoke();
                break;
            case GameETypes.GetGuildCastleList:
                // By position: args[1] is the value under Castle_HashTable, used as giftstatus;
                // args[2] is the capture flag, used as ReachWarTime; args[3], taken from
                // GUILD_MEMBERLIST, is the castle table.
                GuildPKManager.MyManager.giftstatus = (byte)args.args[1];
                GuildPKManager.MyManager.ReachWarTime = (bool)args.args[2];
                Hashtable table = (Hashtable)args.args[3];
                GuildPKManager.MyManager.m_Castles.Clear();
                List<GuildCastle> list = new List<GuildCastle>();
                // Each castle entry is a Hashtable with byte keys 0, 1 and 2 for castle ID, owning
                // guild ID and guild name. Duplicates are filtered with GuildCastle's own
                // equality.
                foreach (DictionaryEntry item in table)
                {
                    Hashtable temp = (Hashtable)item.Value;
                    GuildCastle castle = new GuildCastle();
                    castle.m_nID = (int)temp[(byte)0];
                    castle.m_nGuildID = (int)temp[(byte)1];
                    castle.m_GuildName = (string)temp[(byte)2];
                    if (list.Contains(castle) == false)
                    {
                        list.Add(castle);
                    }
                }
                // Sorted by castle ID before ToDictionary. ToDictionary throws if two entries
                // share an ID.
                list.Sort(delegate(GuildCastle castle, GuildCastle guildCastle)
                {
                    return castle.m_nID.CompareTo(guildCastle.m_nID);
                });
                GuildPKManager.MyManager.m_Castles = list.ToDictionary(castle => castle.m_nID);
                //打开军团战活动界面
                if (GuildActivityFrame.Instance != null && GuildActivityFrame.Instance.bActive)
                {
                    // Same two paths as the war open-UI event: switch an open activity frame to
                    // tab 3, or open it and request the castle UI. Both also request the daily
                    // gift.
                    GuildActivityFrame.Instance.onChange(3);
                    GuildActivityFrame.Instance.InitGuildWarFrame();
                    ApplyGuildPKDayGift();
                }
                else
                {
                    CommonUIManager.Instance.ShowUI(ID_FRAME.ID_GUILD_ACTIVITY_REAME);
                    GuildPKManager.MyManager.ApplyOpenGuildCastleUI();
                    ApplyGuildPKDayGift();
                }                
                break;
            case GameETypes.SetFangshouRole:                
                // The defender callback runs only for a true result while the defend window is
                // active in the hierarchy.
                bool mm = (bool)args.args[1];
                if (mm && GuildActivityFrame.Instance != null && GuildActivityFrame.Instance.bActive && GuildActivityFrame.Instance.defendchallengewindow.gameObject.activeInHierarchy)
                {
                    if (GuildPKManager.MyManager.DefenderStateChangedHandler != null)
                    {
                        GuildPKManager.MyManager.DefenderStateChangedHandler();
                    }
                 }
                
                break;
            case GameETypes.GetGuildCastleGift:
                // A true result hides the war gift in an open activity frame; a false result
                // changes nothing.
                bool m = (bool)args.args[1];
                if (m && GuildActivityFrame.Instance != null && GuildActivityFrame.Instance.bActive)
                {
                    GuildActivityFrame.Instance.ShowGuldWarGift(false);
                }
                break;
            case GameETypes.GetFangshouRoleList:
                // args[1] is the defender table and args[2] the capture flag. An empty or missing
                // table still clears the defender list, so the frame then shows no defenders.
                Hashtable guardTable = (Hashtable)args.args[1];
                GuildPKManager.MyManager.ReachWarTime = (bool)args.args[2];
                if (guardTable == null || guardTable.Count == 0)
                {
                    GuildPKManager.MyManager.m_GuardianInfo.Clear();
                }
                else
                {
                    GuildPKManager.MyManager.m_GuardianInfo.Clear();
                    // Each defender entry has byte keys 0 to 6 for ID, guard state, name, level,
                    // type, sex and fight power.
                    foreach (DictionaryEntry item in guardTable)
                    {
                    Hashtable temp = (Hashtable)item.Value;
                        PKPlayerInfo player = new PKPlayerInfo();
                        player.m_nPlayerID = (long)temp[(byte)0];
                        player.status = (GuardType)(int)temp[(byte)1];
                        player.m_PlayerName = (string)temp[(byte)2];
                        player.m_nPlayerLevel = (int)temp[(byte)3];
                        player.m_nPlayerType = (int)temp[(byte)4];
                        player.m_nSex = (int)temp[(byte)5];
                        player.m_nFightPower = (int)temp[(byte)6];
                        if (GuildPKManager.MyManager.m_GuardianInfo.Contains(player) == false)
                        {
                            GuildPKManager.MyManager.m_GuardianInfo.Add(player);
                        }
                    }
                    // Sorted by fight power, highest first: 900, 1200 and 500 become 1200, 900 and
                    // 500.
                    GuildPKManager.MyManager.m_GuardianInfo.Sort(delegate(PKPlayerInfo info, PKPlayerInfo playerInfo)
                    {
                        return -info.m_nFightPower.CompareTo(playerInfo.m_nFightPower);
                    });
                }
                if (GuildActivityFrame.Instance != null && GuildActivityFrame.Instance.bActive)
                {
                    GuildActivityFrame.Instance.ProcessWarIsOpenSecond();
                }
                break;
            case GameETypes.IsOpenGuildCastle:
                // CastleStatus comes from the MISSIONREWARDFLAG value of the reply.
                GuildPKManager.MyManager.ReachWarTime = (bool)args.args[1];
                GuildPKManager.MyManager.CastleStatus = (int)(args.args[2]);
                if (GuildActivityFrame.Instance != null && GuildActivityFrame.Instance.bActive)
                {
                    // With the defend window shown, the opponent callback runs; otherwise the
                    // frame takes its first war-open step.
                    if (GuildActivityFrame.Instance.defendchallengewindow.gameObject.activeSelf)
                    {
                        if (GuildPKManager.MyManager.OnFightOpponentHandler != null)
                        {
                            GuildPKManager.MyManager.OnFightOpponentHandler();
                        }
                    }
                    else
                    {
                        GuildActivityFrame.Instance.ProcessWarIsOpenFirst();
                    }
                }        
                break;
            case GameETypes.Guild_PK_List:
                // One page of the guilds to challenge, shown by the list of guilds to challenge.
                m_GuildPKInfo.Clear();
                foreach (Dictionary<byte, object> s in ((Dictionary<byte, object>)args.args[0]).Values)
                {
                    Lite.Manager.GuildPKInfo pkInfo = new Lite.Manager.GuildPKInfo();
                    pkInfo.m_GuildID = (int)s[Basic.GUILD_ID];
                    pkInfo.m_GuildName = (string)s[Basic.GUILD_NAME];
                    pkInfo.m_nGuildRank = (int)s[Guild.GUILD_RANK];
                    pkInfo.m_nGuildScore = (int)s[ImpactProperty.Score];
                    m_GuildPKInfo.Add(pkInfo);
                }
                m_TotalGuildPKInfoCount = (int)args.args[2];
                CommonUIManager.Instance.ShowUI(ID_FRAME.ID_OTHER_GUILD_LIST_FRAME);
                OtherGuildListFrame.My.RefreshItem((int)args.args[1]);
                break;
            case GameETypes.Guild_Boss_Gift:
                // The loot rows in the server's order; the loot screen opens, or redraws after a roll.
                m_BossGift.Clear();
                foreach (Dictionary<byte, object> s in ((Dictionary<byte, object>)args.args[0]).Values)
                {
                    GuildBossGift gift = new GuildBossGift();
                    gift.m_GiftID = (int)s[Guild.GIFT_ID];
                    gift.m_MyPoint = (int)s[Guild.ROLL_POINT];
                    gift.m_HighestPoint = (int)s[Guild.HIGHEST_POINT];
                    gift.m_PlayerName = (string)s[Role.ROLE_NAME];
                    m_BossGift.Add(gift);
                }
                m_Self_CallRoll = (int)args.args[1];
                CommonUIManager.Instance.ShowUI(ID_FRAME.ID_GUILD_BOSS_FRAME);
                break;
            case GameETypes.Guild_Hunting_Rank:
                // The hunting ground's damage ranking, keyed by place from 0 in the server's order.
                m_GuildMonsterMemberInfo.Clear();
                foreach (Dictionary<byte, object> s in ((Dictionary<byte, object>)args.args[0]).Values)
                {
                    GuildMonsterMemberInfo hunter = new GuildMonsterMemberInfo();
                    hunter.m_RoleID = (long)s[Basic.ROLE_ID];
                    hunter.m_RoleName = (string)s[Role.ROLE_NAME];
                    hunter.m_RoleRank = m_GuildMonsterMemberInfo.Count + 1;
                    hunter.m_Damage = (long)s[Guild.HUNTING_DAMAGE];
                    m_GuildMonsterMemberInfo.Add(m_GuildMonsterMemberInfo.Count, hunter);
                }
                CommonUIManager.Instance.ShowUI(ID_FRAME.ID_GUILD_MONSTER_RANK_FRAME);
                break;
        }
        // Hides the hourglass after every event, so a request's spinner ends as soon as any event
        // is handled, whether or not that event was the request's reply.
        if (GlobalTools.Instance.onShaLou != null)
            GlobalTools.Instance.onShaLou.Invoke(false);
    }



    /// <summary>
    /// 消息接收
    /// </summary>
    /// <param name="operationResponse"></param>
    public void OnProcessOperationResponse(OperationResponse operationResponse)
    {        
        // Reads the result code first; every branch depends on it. Only OperaSucceeded reads the
        // packet type; the GuildCombat code passes the war hours along, and any other code queues
        // a Guild_Error event with no data.
        ReCode = (byte)((Dictionary<byte, object>)operationResponse.Parameters)[Basic.PARAMETER_CODE];
        if (ReCode == Lite.ErrorCode.OperaSucceeded)
        {
            // GuildPacketType selects the operation. Each case packs the reply values into an
            // object array in the order its matching OnGameEventHander case reads them, so the two
            // sides must change together.
            byte typeINFO = (byte)((Dictionary<byte, object>)operationResponse.Parameters)[GuildControl.GuildPacketType];
            switch ((GuildEventEnum)typeINFO)
            {
                case (GuildEventEnum.CreateGuild):
                case (GuildEventEnum.JoinGuild):
                case (GuildEventEnum.SeachIDGuild):
                    // A new GuildInfo is built for all three replies. Numbers are parsed from
                    // their string form, so any numeric boxed type is accepted. A missing key
                    // throws KeyNotFoundException.
                    Lite.Manager.GuildInfo ownGuild = GuildInfo;
                    int ownDonateTime = Hero.MyHero.RoleLoginData.guildDonateTime;
                    GuildInfo = new Lite.Manager.GuildInfo();
                    GuildInfo.m_guildID = int.Parse((((Dictionary<byte, object>)operationResponse.Parameters)[Basic.GUILD_ID]).ToString());
                    GuildInfo.m_guildName = (((Dictionary<byte, object>)operationResponse.Parameters)[Basic.GUILD_NAME]).ToString();
                    GuildInfo.m_guildExp = int.Parse((((Dictionary<byte, object>)operationResponse.Parameters)[Guild.GUILD_EXP]).ToString());
                    GuildInfo.m_guildGold = int.Parse((((Dictionary<byte, object>)operationResponse.Parameters)[Guild.GUILD_GOLD]).ToString());
                    GuildInfo.m_guildChairman = (((Dictionary<byte, object>)operationResponse.Parameters)[Guild.GUILD_CHAIRMAN]).ToString();
                    GuildInfo.m_announcement = (((Dictionary<byte, object>)operationResponse.Parameters)[Guild.GUILD_ANNOUNCEMENT]).ToString();
                    GuildInfo.m_addPeople = int.Parse((((Dictionary<byte, object>)operationResponse.Parameters)[Guild.GUILD_ADDPEOPLE]).ToString());
                    GuildInfo.m_createRole = (((Dictionary<byte, object>)operationResponse.Parameters)[Guild.GUILD_CREATEROLE]).ToString();
                    GuildInfo.m_autoJoinCombat = int.Parse((((Dictionary<byte, object>)operationResponse.Parameters)[Guild.AUTO_JOIN]).ToString());
                    GuildInfo.m_createTime = (((Dictionary<byte, object>)operationResponse.Parameters)[Guild.CREATE_TIME]).ToString();
                    GuildInfo.m_viceChairmanPeople = int.Parse((((Dictionary<byte, object>)operationResponse.Parameters)[Guild.VICE_CHAIRMAN]).ToString());
                    GuildInfo.m_peopleMax = int.Parse((((Dictionary<byte, object>)operationResponse.Parameters)[Guild.GUILD_PEOPLEMAX]).ToString());
                    GuildInfo.m_shopLevel = int.Parse((((Dictionary<byte, object>)operationResponse.Parameters)[Guild.GUILD_SHOP_LEVEL]).ToString());
                    GuildInfo.m_activePoint = int.Parse((((Dictionary<byte, object>)operationResponse.Parameters)[Guild.GUILD_ACTIVE_POINT]).ToString());
                    GuildInfo.m_signCount = int.Parse((((Dictionary<byte, object>)operationResponse.Parameters)[Guild.GUILD_SIGN_COUNT]).ToString());
                    GuildInfo.m_yesterdayActivePoint = int.Parse((((Dictionary<byte, object>)operationResponse.Parameters)[Guild.DAY_ACTIVE_POINT]).ToString());
                    GuildInfo.m_isDayActivePointGift = int.Parse((((Dictionary<byte, object>)operationResponse.Parameters)[Guild.DAYGIFT]).ToString());
                    GuildInfo.m_dayActivePointGiftID = int.Parse((((Dictionary<byte, object>)operationResponse.Parameters)[Guild.DAYGIFTID]).ToString());
                    Instance.GuildActiveGiftIsReceive = int.Parse((((Dictionary<byte, object>)operationResponse.Parameters)[Guild.DAYGIFT]).ToString());
                    Instance.ActiveGiftID = int.Parse((((Dictionary<byte, object>)operationResponse.Parameters)[Guild.DAYGIFTID]).ToString());
                    Hero.MyHero.RoleLoginData.guildDonateTime = int.Parse((((Dictionary<byte, object>)operationResponse.Parameters)[Guild.DONATION_COUNT]).ToString());
                    // A search reply consumes IsSearchGuild and only refreshes the search frame with
                    // the guild found, keeping the player's own guild and donation count.
                    // Create and join replies start loading members and skills instead.
                    if (IsSearchGuild)
                    {
                        IsSearchGuild = false;
                        Game.Instance.AddNewEvent(GameETypes.Refresh_Search_Guild_Frame, new object[] { GuildInfo });
                        GuildInfo = ownGuild;
                        Hero.MyHero.RoleLoginData.guildDonateTime = ownDonateTime;
                        break;
                    }
                    else
                    {
                        object[] args = { GuildInfo.m_guildID, GuildInfo.m_guildName };
                        Game.Instance.AddNewEvent(GameETypes.Get_GuildMemberList, args);
                    }
                    // Queued for the three reply types (not for a search-frame reply). Only the
                    // join type posts a chat line when the event is handled.
                    object[] guildargs = { typeINFO, GuildInfo.m_guildName, null };
                    Game.Instance.AddNewEvent(GameETypes.Guild_Message, guildargs);
                    break;
                case (GuildEventEnum.GetGuildMemberList):
                    // Passed on without changes; the Open_Guild_Member_UI case parses each member.
                    object[] argsMember = { (((Dictionary<byte, object>)operationResponse.Parameters)[Guild.GUILD_MEMBERLIST]) };
                    Game.Instance.AddNewEvent(GameETypes.Open_Guild_Member_UI, argsMember);
                    break;
                case (GuildEventEnum.CopyGetGuildMemberList):
                    // Same member payload, routed to the online-member list instead of
                    // dic_GuildMemberList.
                    object[] CopyMemberList = { (((Dictionary<byte, object>)operationResponse.Parameters)[Guild.GUILD_MEMBERLIST]) };
                    Game.Instance.AddNewEvent(GameETypes.Get_GuildOnLineMember, CopyMemberList);
                    break;
                case (GuildEventEnum.SeachGuildList):
                case (GuildEventEnum.GetGuildRanking):
                    // Search and ranking replies share one parse into GuildInfo objects. An empty
                    // page gives an empty array, which for a plain search still opens the list
                    // frame with no guilds.
                    Dictionary<byte, object> dic = (Dictionary<byte, object>)(((Dictionary<byte, object>)operationResponse.Parameters)[Guild.GUILD_INFORDICTIONARY]);
                    object[] args3 = new object[dic.Count];
                    int index = 0;
                    foreach (Dictionary<byte, object> s in dic.Values)
                    {
                        Lite.Manager.GuildInfo info = new Lite.Manager.GuildInfo();
                        info.m_guildID = (int)s[Basic.GUILD_ID];
                        info.m_addPeople = (int)s[Guild.GUILD_ADDPEOPLE];
                        info.m_peopleMax = (int)s[Guild.GUILD_PEOPLEMAX];
                        info.m_guildExp = (int)s[Guild.GUILD_EXP];
                        info.m_createRole = (string)s[Guild.GUILD_CREATEROLE];
                        info.m_guildChairman = (string)s[Guild.GUILD_CHAIRMAN];
                        info.m_viceChairmanPeople = (int)s[Guild.VICE_CHAIRMAN];
                        info.m_guildName = (string)s[Basic.GUILD_NAME];
                        info.m_guildGold = (int)s[Guild.GUILD_GOLD];
                        info.m_autoJoinCombat = (int)s[Guild.AUTO_JOIN];
                        info.m_announcement = (string)s[Guild.GUILD_ANNOUNCEMENT];
                        info.m_createTime = (string)s[Guild.CREATE_TIME];
                        args3[index] = info;
                        index++;
                    }
                    // Routing order: a page click refreshes the open list, a ranking reply feeds
                    // the ranking list, and anything else opens the list frame.
                    if (IsPageClick)
                    {
                        IsPageClick = false;
                        Game.Instance.AddNewEvent(GameETypes.Refresh_Guild_List, args3);
                    }
                    else if ((GuildEventEnum)typeINFO == GuildEventEnum.GetGuildRanking)
                    {
                        // An empty ranking page queues no event, so no event case runs for it.
                        if (dic.Count > 0)
                        {
                            ListManager.MyListManager.m_ListPage = int.Parse((((Dictionary<byte, object>)operationResponse.Parameters)[Guild.COMPARE_ID]).ToString());
                            Game.Instance.AddNewEvent(GameETypes.Get_Guild_Rank, args3);
                        }
                    }
                    else
                    {
                        Game.Instance.AddNewEvent(GameETypes.Open_Guild_List_UI, args3);
                    }
                    break;
                #region 军团战
                case (GuildEventEnum.GetRoleCombatRankList):
                    Dictionary<byte, object> dic3 = (Dictionary<byte, object>)(((Dictionary<byte, object>)operationResponse.Parameters)[Guild.ROLE_COMBAT_RANK]);
                    // The rank page number (COMPARE_ID) is passed as the third value; the handler
                    // reads it into m_ListPage.
                    object[] args5 = { GuildEventEnum.GetRoleCombatRankList, dic3, ((Dictionary<byte, object>)operationResponse.Parameters)[Guild.COMPARE_ID] };
                    Game.Instance.AddNewEvent(GameETypes.Guild_Combat, args5);
                    break;
                #endregion
                //退出公会
                case (GuildEventEnum.ExitGuild):
                    // Leaving needs no data; the Close_Guild_Member_UI case clears everything
                    // locally.
                    Game.Instance.AddNewEvent(GameETypes.Close_Guild_Member_UI, null);
                    break;
                //驱逐出公会
                case (GuildEventEnum.KickOut):
                    // The removed member's ID is parsed to long, the type the handler unboxes.
                    object[] arg = {GuildEventEnum.KickOut, long.Parse((((Dictionary<byte, object>)operationResponse.Parameters)[Basic.MEMBERID]).ToString())};
                    Game.Instance.AddNewEvent(GameETypes.Refresh_Guild_Member_UI, arg);
                    break;
                //修改军团宗旨
                case (GuildEventEnum.ModifyGuildAnnouncement):
                    object[] arg1 = { (((Dictionary<byte, object>)operationResponse.Parameters)[Guild.GUILD_ANNOUNCEMENT]).ToString() };
                    Game.Instance.AddNewEvent(GameETypes.Refresh_Guild_Purpose, arg1);
                    break;
                //修改入会权限
                case (GuildEventEnum.ModifyAutoJoinGuild):
                    int modilypower = int.Parse((((Dictionary<byte, object>)operationResponse.Parameters)[Guild.AUTO_JOIN]).ToString());
                    object[] arg2 = { modilypower };
                    Game.Instance.AddNewEvent(GameETypes.Modily_Guild_Power_Succeed, arg2);
                    break;
                //成员升职
                case (GuildEventEnum.Promotion):
                    object[] arg3 = { GuildEventEnum.Promotion, long.Parse((((Dictionary<byte, object>)operationResponse.Parameters)[Basic.MEMBERID]).ToString()) };
                    Game.Instance.AddNewEvent(GameETypes.Refresh_Guild_Member_UI, arg3);
                    break;
                //成员降职
                case (GuildEventEnum.Demotion):
                    object[] arg4 = { GuildEventEnum.Demotion, long.Parse((((Dictionary<byte, object>)operationResponse.Parameters)[Basic.MEMBERID]).ToString()) };
                    Game.Instance.AddNewEvent(GameETypes.Refresh_Guild_Member_UI, arg4);
                    break;
                //转让公会
                case (GuildEventEnum.MakeOver):
                    // Order of values: member ID, new chairman name, then NEWROLEID parsed as
                    // long, matching the handler's args[1], args[2] and args[3].
                    object[] arg5 = { GuildEventEnum.MakeOver, long.Parse((((Dictionary<byte, object>)operationResponse.Parameters)[Basic.MEMBERID]).ToString()), (((Dictionary<byte, object>)operationResponse.Parameters)[Basic.ROLE_NAME]).ToString(), long.Parse((((Dictionary<byte, object>)operationResponse.Parameters)[Basic.NEWROLEID]).ToString()) };
                    Game.Instance.AddNewEvent(GameETypes.Refresh_Guild_Member_UI, arg5);
                    break;
                //军团聊天
                case (GuildEventEnum.GuildChat):
                    // The message type defaults to 0 and is replaced only when the reply has
                    // MESSAGE_TYPE.
                    object[] arg6 = { (((Dictionary<byte, object>)operationResponse.Parameters)[Guild.GUILD_MESSAGE]).ToString(), (byte)0 };
                    if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey(Guild.MESSAGE_TYPE))
                    {
                        arg6[1] = (byte)((Dictionary<byte, object>)operationResponse.Parameters)[Guild.MESSAGE_TYPE];
                    }
                    Game.Instance.AddNewEvent(GameETypes.Guild_Chat, arg6);
                    break;
                case (GuildEventEnum.LoadGuildChatRecord):
                    // The chat record dictionary is passed unchanged.
                    object[] arg8 = {(((Dictionary<byte, object>)operationResponse.Parameters)[Guild.GUILD_CHATRECORD])};
                    Game.Instance.AddNewEvent(GameETypes.Guild_Chat_Recode, arg8);
                    break;

                   //捐献
                case (GuildEventEnum.Donation):
                    // Contribution first, then fund, both parsed to int.
                    object[] arg9 = { int.Parse((((Dictionary<byte, object>)operationResponse.Parameters)[Guild.CONTRIBUTION]).ToString()), int.Parse((((Dictionary<byte, object>)operationResponse.Parameters)[Guild.FUND]).ToString())};
                    Game.Instance.AddNewEvent(GameETypes.Guild_Donate_Succeed, arg9);
                    break;
                //军团祝福指定成员
                case (GuildEventEnum.UseZhuFu):
                    // The blessed member's name is looked up before the event is queued, so the
                    // member list must already be loaded for BlessingName to be filled.
                    long blessingID = long.Parse((((Dictionary<byte, object>)operationResponse.Parameters)[Guild.BLESSING_ID]).ToString());
                    BlessingName = GetGuildMemberRoleName(blessingID);
                    IsBlessingGetPoint = true;
                    object[] arg10 = { blessingID };
                    Game.Instance.AddNewEvent(GameETypes.Blessing_Succeed, arg10);
                    break;
                case (GuildEventEnum.GetZhuFuInfo):
                    // Blessing count first, then the ZHUFU_ENLIGHTENMENT value.
                    object[] arg11 = { int.Parse((((Dictionary<byte, object>)operationResponse.Parameters)[Guild.ZHUFU_CISHU]).ToString()), int.Parse((((Dictionary<byte, object>)operationResponse.Parameters)[Guild.ZHUFU_ENLIGHTENMENT]).ToString()) };
                    Game.Instance.AddNewEvent(GameETypes.Open_Get_Blessing_UI, arg11);
                    break;
                case (GuildEventEnum.GetZhuFuContribution):
                    // The ZHUFU_ENLIGHTENMENT value first, then the contribution earned.
                    object[] arg12 = { int.Parse((((Dictionary<byte, object>)operationResponse.Parameters)[Guild.ZHUFU_ENLIGHTENMENT]).ToString()), int.Parse((((Dictionary<byte, object>)operationResponse.Parameters)[Guild.CONTRIBUTION]).ToString()) };
                    Game.Instance.AddNewEvent(GameETypes.Get_Blessing_Contribution_Succeed, arg12);
                    break;
                case (GuildEventEnum.ZhufuChat):
                    // Blesser's role ID then blessed role ID, both as long, for the
                    // Send_Guild_Message lookup.
                    object[] arg13 = { long.Parse((((Dictionary<byte, object>)operationResponse.Parameters)[Basic.ROLE_ID]).ToString()), long.Parse((((Dictionary<byte, object>)operationResponse.Parameters)[Guild.BLESSING_ID]).ToString()) };
                    Game.Instance.AddNewEvent(GameETypes.Send_Guild_Message, arg13);
                    break;
                case (GuildEventEnum.GetGuildActiveInfo):
                    object[] arg14 = {((Dictionary<byte, object>)operationResponse.Parameters)[Guild.GUILD_ACTIVEDICTIONARY]};
                    Game.Instance.AddNewEvent(GameETypes.Open_Guild_Activity_UI, arg14);
                    break;
                case (GuildEventEnum.UpMissionReward):
                    // Mission reward values are queued as Refresh_Guild_Mission; this class does
                    // not handle that event itself.
                    object[] arg15 = { (GuildEventEnum)typeINFO, int.Parse((((Dictionary<byte, object>)operationResponse.Parameters)[Guild.PRO1_ID]).ToString()), int.Parse((((Dictionary<byte, object>)operationResponse.Parameters)[Guild.PRO1_GET]).ToString()) };
                    Game.Instance.AddNewEvent(GameETypes.Refresh_Guild_Mission, arg15);
                    break;
                case (GuildEventEnum.UpdateMissionState):
                    object[] arg16 = null;
                    int activeid = int.Parse((((Dictionary<byte, object>)operationResponse.Parameters)[Guild.MISSION_ID]).ToString());
                    // Two layouts. The MissionControl mission sends 5 values (type, ID, total,
                    // fatigue, reward flag); any other mission sends 8, with PRO1_ID, PRO1_GET and
                    // PRO2_GET in between. Readers must check the ID before indexing.
                    if (activeid == (int)GuildMissionEnum.MissionControl)
                    {
                        arg16 = new object[]{ GuildEventEnum.UpdateMissionState, activeid, int.Parse((((Dictionary<byte, object>)operationResponse.Parameters)[Guild.TOATAL_VALUE]).ToString()), int.Parse((((Dictionary<byte, object>)operationResponse.Parameters)[Guild.MISSION_FATIGUE]).ToString()), (byte)((Dictionary<byte, object>)operationResponse.Parameters)[Guild.MISSIONREWARDFLAG]};
                    }
                    else
                    {
                        arg16 = new object[] { GuildEventEnum.UpdateMissionState, activeid, int.Parse((((Dictionary<byte, object>)operationResponse.Parameters)[Guild.PRO1_ID]).ToString()), int.Parse((((Dictionary<byte, object>)operationResponse.Parameters)[Guild.TOATAL_VALUE]).ToString()), 
                        int.Parse((((Dictionary<byte, object>)operationResponse.Parameters)[Guild.PRO1_GET]).ToString()), int.Parse((((Dictionary<byte, object>)operationResponse.Parameters)[Guild.PRO2_GET]).ToString()),  int.Parse((((Dictionary<byte, object>)operationResponse.Parameters)[Guild.MISSION_FATIGUE]).ToString()), (byte)((Dictionary<byte, object>)operationResponse.Parameters)[Guild.MISSIONREWARDFLAG]};
                    }
                    Game.Instance.AddNewEvent(GameETypes.Refresh_Guild_Mission, arg16);
                    break;
                case (GuildEventEnum.GetMissionFinalReward):
                    object[] arg17 = { 255, int.Parse((((Dictionary<byte, object>)operationResponse.Parameters)[Guild.MISSION_FATIGUE]).ToString()) };
                    Game.Instance.AddNewEvent(GameETypes.Get_Guild_Mission_Reward, arg17);
                    break;
                case (GuildEventEnum.SendGuildInfoMessage):
                    // The gift type is unboxed as byte and the amount as int, so the server must
                    // send exactly these types.
                    byte aa = (byte)((Dictionary<byte, object>)operationResponse.Parameters)[Guild.GIFTTYPE];
                    int bb = (int)((Dictionary<byte, object>)operationResponse.Parameters)[Guild.GIFTNUM];
                    object[] arg18 = { aa, bb };
                    Game.Instance.AddNewEvent(GameETypes.Get_Guild_Gift, arg18);
                    break;
                case (GuildEventEnum.GetGuildShopItem):
                    // The shop item dictionary is cast directly to Dictionary<int, int>, and the
                    // refresh and count values are passed unchanged.
                    Dictionary<int, int> shopItems = (Dictionary<int, int>)((Dictionary<byte, object>)operationResponse.Parameters)[Guild.GUILD_SHOP_DIC];
                    object[] arg19 = { shopItems, ((Dictionary<byte, object>)operationResponse.Parameters)[Guild.GUILD_SHOP_REFRESH], ((Dictionary<byte, object>)operationResponse.Parameters)[Guild.ITEM_COUNT] };
                    Game.Instance.AddNewEvent(GameETypes.Open_Guild_Store_UI, arg19);
                    break;
                case (GuildEventEnum.UpLevelGuildShop):
                    object[] arg20 = { ((Dictionary<byte, object>)operationResponse.Parameters)[Guild.GUILD_SHOP_LEVEL], ((Dictionary<byte, object>)operationResponse.Parameters)[Guild.FUND] };
                    Game.Instance.AddNewEvent(GameETypes.Refresh_Guild_Store_Level, arg20);
                    break;
                case (GuildEventEnum.GetGuildShopRefresh):
                    Dictionary<int, int> shopItems2 = (Dictionary<int, int>)((Dictionary<byte, object>)operationResponse.Parameters)[Guild.GUILD_SHOP_DIC];
                    object[] arg21 = { shopItems2, ((Dictionary<byte, object>)operationResponse.Parameters)[Guild.ITEM_COUNT], ((Dictionary<byte, object>)operationResponse.Parameters)[Guild.FUND] };
                    Game.Instance.AddNewEvent(GameETypes.Refresh_Guild_Store_Item, arg21);
                    break;
                case (GuildEventEnum.GetIsSign):
                    object[] arg22 = { ((Dictionary<byte, object>)operationResponse.Parameters)[Guild.GUILD_SIGN_STATE] };
                    Game.Instance.AddNewEvent(GameETypes.Show_Guild_Active, arg22);
                    break;
                case (GuildEventEnum.Sign):
                    // Sign-in success always reports IsSign = 1.
                    object[] arg23 = { ((Dictionary<byte, object>)operationResponse.Parameters)[Guild.GUILD_SIGN_COUNT], 1 };
                    Game.Instance.AddNewEvent(GameETypes.Guild_Sign, arg23);
                    break;
                case (GuildEventEnum.BuyShop):
                    object[] arg24 = { ((Dictionary<byte, object>)operationResponse.Parameters)[Guild.CONTRIBUTION], ((Dictionary<byte, object>)operationResponse.Parameters)[Guild.BUYITEM_COUNT] };
                    Game.Instance.AddNewEvent(GameETypes.Guild_Store_Buy_Item, arg24);
                    break;
                case (GuildEventEnum.GetGiftState):
                    object[] arg25 = { ((Dictionary<byte, object>)operationResponse.Parameters)[Guild.GIFTDICTIONARY], ((Dictionary<byte, object>)operationResponse.Parameters)[Guild.GIFT_ID] };
                    Game.Instance.AddNewEvent(GameETypes.Refresh_Guild_Gift_State, arg25);
                    break;
                case (GuildEventEnum.GiftReceive):
                    object[] arg26 = { ((Dictionary<byte, object>)operationResponse.Parameters)[Guild.BUYITEM_COUNT] };
                    Game.Instance.AddNewEvent(GameETypes.Get_Guild_Sign_Active_Gift_Succeed, arg26);
                    break;
                case (GuildEventEnum.completeguildmission):
                    Game.Instance.AddNewEvent(GameETypes.Complete_Guild_Mission);
                    break;
                //玩家军团活跃度更新
                case (GuildEventEnum.UpdateActivePoint):
                    object[] arg27 = { int.Parse((((Dictionary<byte, object>)operationResponse.Parameters)[Guild.GUILD_ACTIVE_POINT]).ToString()) };
                    Game.Instance.AddNewEvent(GameETypes.Update_Guild_Active, arg27);
                    break;
                case (GuildEventEnum.UpdateDuty):
                    object[] arg28 = { int.Parse((((Dictionary<byte, object>)operationResponse.Parameters)[Guild.DUTY]).ToString()) };
                    Game.Instance.AddNewEvent(GameETypes.Update_Guild_Duty, arg28);
                    break;
                    //更新玩家军团金币
                case (GuildEventEnum.UpdateGuildGold):
                    object[] arg29 = { ((Dictionary<byte, object>)operationResponse.Parameters)[Guild.FUND] };
                    Game.Instance.AddNewEvent(GameETypes.Up_Guild_Gold, arg29);
                    break;
                #region 军团战
                //获取公会战主界面信息
                case (GuildEventEnum.GetGuildCombatOpenUI):
                    // Values after the type: guild rank, guild score, personal rank, personal
                    // score and Continuous_Day, all parsed with int.Parse in the handler.
                    object[] arg30 = {GuildEventEnum.GetGuildCombatOpenUI, ((Dictionary<byte, object>)operationResponse.Parameters)[Guild.GUILD_RANK], 
                    ((Dictionary<byte, object>)operationResponse.Parameters)[ImpactProperty.Score], ((Dictionary<byte, object>)operationResponse.Parameters)[Guild.PERSONAL_RANK],
                    ((Dictionary<byte, object>)operationResponse.Parameters)[Guild.PERSONAL_SCORE], ((Dictionary<byte, object>)operationResponse.Parameters)[Guild.Continuous_Day]};
                    Game.Instance.AddNewEvent(GameETypes.Guild_Combat, arg30);
                    break;
                case (GuildEventEnum.GetGuildCombatList):
                case (GuildEventEnum.RefreshGetGuildCombatList):
                    // Asked with a page, the list is a page of the guilds to challenge: the guilds,
                    // the page and the count of pages.
                    if (((Dictionary<byte, object>)operationResponse.Parameters).ContainsKey(Guild.COMPARE_ID))
                    {
                        object[] argPage = { ((Dictionary<byte, object>)operationResponse.Parameters)[Guild.GUILD_INFORDICTIONARY],
                        ((Dictionary<byte, object>)operationResponse.Parameters)[Guild.COMPARE_ID], ((Dictionary<byte, object>)operationResponse.Parameters)[Guild.PAGE_COUNT] };
                        Game.Instance.AddNewEvent(GameETypes.Guild_PK_List, argPage);
                        break;
                    }
                    // typeINFO is kept as a byte so the handler can tell a full list from a
                    // refresh.
                    object[] arg31 = {typeINFO, ((Dictionary<byte, object>)operationResponse.Parameters)[Guild.GUILD_COMBAT_LIST], 
                    ((Dictionary<byte, object>)operationResponse.Parameters)[Guild.KEEPWINTIMEMAX],((Dictionary<byte, object>)operationResponse.Parameters)[Guild.DoYouWantContinue],((Dictionary<byte, object>)operationResponse.Parameters)[Guild.RecoverLevelNeedCount]};
                    Game.Instance.AddNewEvent(GameETypes.Guild_Combat, arg31);
                    break;
                case (GuildEventEnum.ClearLostCombatCount):
                    object[] arg32 = {GuildEventEnum.ClearLostCombatCount, ((Dictionary<byte, object>)operationResponse.Parameters)[Guild.KEEPWINTIMEMAX]};
                    Game.Instance.AddNewEvent(GameETypes.Guild_Combat, arg32);
                    break;
                case (GuildEventEnum.GetGuildCombatMemberList):
                    object[] arg33 = { GuildEventEnum.GetGuildCombatMemberList, ((Dictionary<byte, object>)operationResponse.Parameters)[Guild.GUILD_MEMBERLIST] };
                    Game.Instance.AddNewEvent(GameETypes.Guild_Combat, arg33);
                    break;
                case (GuildEventEnum.GuildCombatStart):
                    object[] arg34 = {GuildEventEnum.GuildCombatStart, ((Dictionary<byte, object>)operationResponse.Parameters)[Basic.ROLE_ID]};
                    Game.Instance.AddNewEvent(GameETypes.Guild_Combat, arg34);
                    break;
                case (GuildEventEnum.GuildCombatSettlement):
                    // Score, BattleResult and RecoverMark, in the positions the settlement handler
                    // reads.
                    object[] arg35 = { GuildEventEnum.GuildCombatSettlement, ((Dictionary<byte, object>)operationResponse.Parameters)[ImpactProperty.Score],
                    ((Dictionary<byte, object>)operationResponse.Parameters)[Guild.BattleResult], ((Dictionary<byte, object>)operationResponse.Parameters)[Guild.RecoverMark]};
                    Game.Instance.AddNewEvent(GameETypes.Guild_Combat, arg35);
                    break;
                case (GuildEventEnum.SetGuildCombatHistory):
                    // Seven history values in the order the SetGuildCombatHistory case reads them;
                    // the win flag, score and IsCombat value must be ints.
                    object[] arg36 = {GuildEventEnum.SetGuildCombatHistory, ((Dictionary<byte, object>)operationResponse.Parameters)[Basic.GUILD_NAME],
                    ((Dictionary<byte, object>)operationResponse.Parameters)[Role.ROLE_NAME], ((Dictionary<byte, object>)operationResponse.Parameters)[Guild.HitGuildName],
                    ((Dictionary<byte, object>)operationResponse.Parameters)[Guild.HitRoleName], ((Dictionary<byte, object>)operationResponse.Parameters)[Guild.HitIsWin],
                    ((Dictionary<byte, object>)operationResponse.Parameters)[ImpactProperty.Score], ((Dictionary<byte, object>)operationResponse.Parameters)[Guild.IsCombat]};
                    Game.Instance.AddNewEvent(GameETypes.Guild_Combat, arg36);
                    break;
                case (GuildEventEnum.GetGuildCombatHistoryList):
                    object[] arg37 = {GuildEventEnum.GetGuildCombatHistoryList, ((Dictionary<byte, object>)operationResponse.Parameters)[Guild.GUILD_COMBAT_HISTORY]};
                    Game.Instance.AddNewEvent(GameETypes.Guild_Combat, arg37);
                    break;
                case (GuildEventEnum.GetGuildCombatDayGift):
                    object[] arg38 = {GuildEventEnum.GetGuildCombatDayGift, ((Dictionary<byte, object>)operationResponse.Parameters)[Guild.GET_DAYGIFT],
                    ((Dictionary<byte, object>)operationResponse.Parameters)[Guild.DAY_WARGIFT]};
                    Game.Instance.AddNewEvent(GameETypes.Guild_Combat, arg38);
                    break;
                case (GuildEventEnum.GetGuildCombatSeasonGift):
                    object[] arg39 = {GuildEventEnum.GetGuildCombatSeasonGift, ((Dictionary<byte, object>)operationResponse.Parameters)[Guild.GET_WARGIFT],
                    ((Dictionary<byte, object>)operationResponse.Parameters)[Guild.Guild_Reward_ID], ((Dictionary<byte, object>)operationResponse.Parameters)[Guild.PERSONAL_REWARD_ID]};
                    Game.Instance.AddNewEvent(GameETypes.Guild_Combat, arg39);
                    break;
                #endregion

                case (GuildEventEnum.OpenSkill):
                    object[] args8 = { GuildEventEnum.OpenSkill, ((Dictionary<byte, object>)operationResponse.Parameters)[GuildSkill.GUILD_SKILL_ID], ((Dictionary<byte, object>)operationResponse.Parameters)[GuildSkill.GUILD_SKILL_STATE], null };
                    // The skill state is unboxed as byte. OverTime is attached only when the state
                    // is End; otherwise the fourth value stays null.
                    if ((byte)args8[2] == (byte)GuildSkillState.End)
                    {
                        args8[3] = ((Dictionary<byte, object>)operationResponse.Parameters)[GuildSkill.OverTime];
                    }
                    Game.Instance.AddNewEvent(GameETypes.Guild_Skills, args8);
                    break;
                case (GuildEventEnum.UpLevelSkill):
                    object[] arg7 = { GuildEventEnum.UpLevelSkill, ((Dictionary<byte, object>)operationResponse.Parameters)[GuildSkill.GUILD_SKILL_ID], ((Dictionary<byte, object>)operationResponse.Parameters)[GuildSkill.GUILD_SKILL_STATE], ((Dictionary<byte, object>)operationResponse.Parameters)[GuildSkill.GUILD_SKILL_LEVEL] };
                    Game.Instance.AddNewEvent(GameETypes.Guild_Skills, arg7);
                    break;
                // Nothing is done for this reply.
                case (GuildEventEnum.GuildSkillTimeEnd):
                    break;
                case (GuildEventEnum.UpdateGuildContribution):
                    object[] arg40 = { GuildEventEnum.UpdateGuildContribution, ((Dictionary<byte, object>)operationResponse.Parameters)[Guild.CONTRIBUTION] };
                    Game.Instance.AddNewEvent(GameETypes.Guild_Skills, arg40);
                    break;
                case (GuildEventEnum.GetGuildSkill):
                    // Applied here, with no event. Keys of the skill table are skill IDs and
                    // values are levels; IDs that the hero's m_GuildOpenSkill does not know are
                    // ignored.
                    Hashtable temp = (Hashtable)((Dictionary<byte, object>)operationResponse.Parameters)[GuildSkill.GUILD_SKILLHASH];
                    GuildSkillManager.MyGuildSkillManager.m_OpenItems.Clear();
                    foreach (object key in temp.Keys)
                    {
                        if (Hero.MyHero.myRoleData.m_GuildOpenSkill.ContainsKey((int)key))
                        {
                            Hero.MyHero.myRoleData.m_GuildOpenSkill[(int)key].m_bOpened = true;
                            Hero.MyHero.myRoleData.m_GuildOpenSkill[(int)key].Level = (int)temp[key];
                        }
                    }
                    // m_OpenItems is rebuilt from every guild skill the hero holds, whether opened
                    // or not, in that dictionary's order.
                    foreach (var curSkill in Hero.MyHero.myRoleData.m_GuildOpenSkill.Values)
                    {
                        GuildSkillManager.MyGuildSkillManager.m_OpenItems.Add(curSkill);
                    }
                    break;
                case (GuildEventEnum.GuildBossOpenUI):
                case (GuildEventEnum.GuildBossRandGet):
                    // The boss's loot rows and the player's own roll state, after opening and after a
                    // roll alike.
                    object[] argBoss = { ((Dictionary<byte, object>)operationResponse.Parameters)[Guild.GIFTDICTIONARY], ((Dictionary<byte, object>)operationResponse.Parameters)[Guild.SELF_ROLL] };
                    Game.Instance.AddNewEvent(GameETypes.Guild_Boss_Gift, argBoss);
                    break;
                case (GuildEventEnum.GetGuildHuntingRank):
                    object[] argHunting = { ((Dictionary<byte, object>)operationResponse.Parameters)[Guild.GUILD_MEMBERLIST] };
                    Game.Instance.AddNewEvent(GameETypes.Guild_Hunting_Rank, argHunting);
                    break;
                case (GuildEventEnum.GetGuildCastleList):
                    // Castle replies carry their values by position; the GetGuildCastleList event
                    // case reads them as gift status, capture flag and castle table.
                    object[] args9 = { GuildEventEnum.GetGuildCastleList, ((Dictionary<byte, object>)operationResponse.Parameters)[GuildCastle.Castle_HashTable],
                    ((Dictionary<byte, object>)operationResponse.Parameters)[GuildCastle.Castel_Caopture], ((Dictionary<byte, object>)operationResponse.Parameters)[Guild.GUILD_MEMBERLIST]};
                    Game.Instance.AddNewEvent(GameETypes.GetGuildCastleList, args9);
                    break;
                case (GuildEventEnum.SetFangshouRole):
                    object[] args10 = { GuildEventEnum.SetFangshouRole, ((Dictionary<byte, object>)operationResponse.Parameters)[Guild.GUILD_SIGN_STATE] };
                    Game.Instance.AddNewEvent(GameETypes.SetFangshouRole, args10);
                    break;
                case (GuildEventEnum.GetGuildCastleGift):
                    object[] args11 = { GuildEventEnum.GetGuildCastleGift, ((Dictionary<byte, object>)operationResponse.Parameters)[Guild.GUILD_SIGN_STATE] };
                    Game.Instance.AddNewEvent(GameETypes.GetGuildCastleGift, args11);
                    break;
                case (GuildEventEnum.GetFangshouRoleList):
                    object[] args12 = { GuildEventEnum.GetFangshouRoleList, ((Dictionary<byte, object>)operationResponse.Parameters)[Guild.GUILD_MEMBERLIST], ((Dictionary<byte, object>)operationResponse.Parameters)[GuildCastle.Castel_Caopture] };
                    Game.Instance.AddNewEvent(GameETypes.GetFangshouRoleList, args12);
                    break;
                case (GuildEventEnum.IsOpenGuildCastle):
                    object[] args13 = { GuildEventEnum.IsOpenGuildCastle, ((Dictionary<byte, object>)operationResponse.Parameters)[GuildCastle.Castel_Caopture], ((Dictionary<byte, object>)operationResponse.Parameters)[Guild.MISSIONREWARDFLAG] };
                    Game.Instance.AddNewEvent(GameETypes.IsOpenGuildCastle, args13);
                    break;
            }
        }
        else if (ReCode == Lite.ErrorCode.GuildCombat)
        {
            // For the GuildCombat code the reply carries the war's start and end hour and minute,
            // and OnProcessGuildError formats them into the prompt.
            object[] args4 = { ((Dictionary<byte, object>)operationResponse.Parameters)[GuildCombat.START_HOUR], ((Dictionary<byte, object>)operationResponse.Parameters)[GuildCombat.START_MIN], ((Dictionary<byte, object>)operationResponse.Parameters)[GuildCombat.END_HOUR], ((Dictionary<byte, object>)operationResponse.Parameters)[GuildCombat.END_MIN] };
            Game.Instance.AddNewEvent(GameETypes.Guild_Error, args4);
        }
        else
        {
            // Other failure codes carry no data; the prompt is chosen from ReCode.
            Game.Instance.AddNewEvent(GameETypes.Guild_Error);
        }
    }

    private void OnProcessGuildError(object[] args)
    {
        // Chooses the prompt from ReCode, set by the most recent response. Codes without a case
        // show nothing but still hide the hourglass.
        switch (ReCode)
        {
            //没有公会
            case Lite.ErrorCode.NoExistGuild:
                // No guild found: with neither paging nor ranking active, the list frame opens
                // with no new data. A ranking request shows the last-page prompt, and a page click
                // is handled below.
                if (!IsPageClick && !IsInRank)
                {//没有军团列表可以显示时显示建立军团界面
                    Game.Instance.AddNewEvent(GameETypes.Open_Guild_List_UI);
                }
                else if(IsInRank)
                {
                    UIFontEffectManager.AddFontEffect("IsLasePage", null);
                }
                else
                {
                    // Paging past the end: the flag is cleared. If the list frame is open, its
                    // PageNum goes back by one and the last-page prompt shows; otherwise the frame
                    // is opened.
                    IsPageClick = false;
                    if (GuildListFrame.Instance == null)
                    {//军团列表界面不存在时
                        CommonUIManager.Instance.ShowUI(ID_FRAME.ID_GUILD_LIST_FRAME);
                    }
                    else
                    {//在最后一页时提示最后一页
                        GuildListFrame.Instance.PageNum--;
                        UIFontEffectManager.AddFontEffect("IsLasePage", null);
                    }
                }
                break;
            //已经是最后一页
            case Lite.ErrorCode.GuildCombatRankLastPage:
                UIFontEffectManager.AddFontEffect("IsLasePage", null);
                break;
            //已经祝福过同一成员
            case Lite.ErrorCode.RoleGuildDonationContributionCode:
                if (UIUpperLayerBtns.instance != null)
                {
                    UIUpperLayerBtns.Hide();
                }
                UIFontEffectManager.AddFontEffect("NotBlessingSameMember", null);
                break;
            //时间没到
            case Lite.ErrorCode.RoleGuildDonationTimeCode:
                if (UIUpperLayerBtns.instance != null)
                {
                    UIUpperLayerBtns.Hide();
                }
                UIFontEffectManager.AddFontEffect("NotBlessingTime", null);
                break;
            //贡献值不足
            case Lite.ErrorCode.RoleGuildDonationNoEnoughContribution:
                UIFontEffectManager.AddFontEffect("noBlessingcontributionvalue", null);
                break;
            //玩家24小时未加入军团{时间不到24小时}
            case Lite.ErrorCode.RoleGuildJoin24Hour:
                UIFontEffectManager.AddFontEffect("no24HoursAddGuild", null);
                break;
            //玩家无军团
            case Lite.ErrorCode.RoleNoGuild:
                UIFontEffectManager.AddFontEffect("NotUnion", null);
                break;
            //军团成员满人
            case Lite.ErrorCode.GuildPeopleMax:
                UIFontEffectManager.AddFontEffect("GuildMemberFull", null);
                break;
            //捐献次数不足
            case Lite.ErrorCode.RoleGuildDeonationNoCount:
                UIFontEffectManager.AddFontEffect("noDonationCount", null);
                break;
            //您已脱离了军团
            case Lite.ErrorCode.GuildMemberNoExistent:
                UIFontEffectManager.AddFontEffect("notInGuild", null);
                break;
            //修改入会条件 
            case Lite.ErrorCode.ModifyAutoJoinGuildFailure:
                UIFontEffectManager.AddFontEffect("modifyAutoJoinError", null);
                break;
            //修改军团宗旨
            case Lite.ErrorCode.ModifyGuildAnnouncementFailure:
                UIFontEffectManager.AddFontEffect("modifyGuildAnnouncementError", null);
                break;
            //捐献军团无军团 
            case Lite.ErrorCode.DonationGuildFailure:
                UIFontEffectManager.AddFontEffect("DonationError", null);
                break;
            //驱逐出军团失败
            case Lite.ErrorCode.KickOutGuildFailure:
                UIFontEffectManager.AddFontEffect("kickOutError", null);
                break;
            //军团退出失败
            case Lite.ErrorCode.ExitGuildFailure:
                UIFontEffectManager.AddFontEffect("exitGuildError", null);
                break;
            //会长转让
            case Lite.ErrorCode.MakeOverGuildFailure:
                UIFontEffectManager.AddFontEffect("makeOverError", null);
                break;
            //成员降职
            case Lite.ErrorCode.GuildMemberDemotionFailure:
                UIFontEffectManager.AddFontEffect("memberDemotionError", null);
                break;

            #region 军团列表失败的信息
            //公会已存在
            case Lite.ErrorCode.GuildAlreadyExists:
                UIFontEffectManager.AddFontEffect("guildExist", null);
                break;
            //玩家等级未达到20 
            case Lite.ErrorCode.GuildRoleLevelNotReached20: 
                UIFontEffectManager.AddFontEffect("roleLevelNot20", null);
                break;
            //玩家等级未达到25
            case Lite.ErrorCode.GuildRoleLevelNotReached25:
                UIFontEffectManager.AddFontEffect("roleLevelNot25", null);
                break;
            //玩家已加入军团
            case Lite.ErrorCode.GuildRoleAlreayJoinGuild:
                UIFontEffectManager.AddFontEffect("haveJoinGuild", null);
                break;
            #endregion


            //军团升级失败
            case Lite.ErrorCode.GuildUpLevelFailure:
                UIFontEffectManager.AddFontEffect("guildUpLevelError", null);
                break;
            //没有会长
            case Lite.ErrorCode.NoChairman:
                UIFontEffectManager.AddFontEffect("noChairman", null);
                break;
            //会长不能退出
            case Lite.ErrorCode.RoleIsChairman:
                UIFontEffectManager.AddFontEffect("chairmanNoExit", null);
                break;
            //成员升职失败
            case Lite.ErrorCode.PromotionFailure:
                UIFontEffectManager.AddFontEffect("promotionError", null);
                break;
            //副会长升职失败
            case Lite.ErrorCode.ViceChairmanPromotionFailure:
                UIFontEffectManager.AddFontEffect("viceChairmanPromotionError", null);
                break;
            //军团金币不足
            case Lite.ErrorCode.NoEnoughGuildGold:
                UIFontEffectManager.AddFontEffect("guildGoldInsufficient", null);
                break;
            //军团商店升级失败
            case Lite.ErrorCode.UpLevelGuildShopFailure:
                UIFontEffectManager.AddFontEffect("guildShopUpLevelError", null);
                break;
            //不足元宝
            case Lite.ErrorCode.NoEnoughGemCode:
                UIFontEffectManager.AddFontEffect("NotEnoughGem", null);
                break;
            //领取任务奖励失败
            case Lite.ErrorCode.LingqunengliangUpFailure:
                UIFontEffectManager.AddFontEffect("guildmissionwardgeterror", null);
                break;
            //军团商店已最大等级
            case Lite.ErrorCode.MaxLevelGuildHop:
                UIFontEffectManager.AddFontEffect("guildShopLevelMax", null);
                break;
            #region 军团战的错误
            //军团战未开启,当前时间不能完成该功能
            case Lite.ErrorCode.GuildCombat:
                // args holds the four time values only for this code. Without them no prompt is
                // shown.
                if (args != null)
                {
                    int hour = (int)args[0];
                    int min = (int)args[1];
                    int hour2 = (int)args[2];
                    int min2 = (int)args[3];
                    // Each part is padded to two digits: 9, 5, 21 and 0 give "09:05" and "21:00".
                    string start = ((hour < 10) ? ("0" + hour.ToString()) : hour.ToString()) + ":" + ((min < 10) ? ("0" + min.ToString()) : min.ToString());
                    string end = ((hour2 < 10) ? ("0" + hour2.ToString()) : hour2.ToString()) + ":" + ((min2 < 10) ? ("0" + min2.ToString()) : min2.ToString());
                    UIFontEffectManager.AddFontEffect("guildCombatNotOpen", new string[] { start, end });
                }
                break;
            //您今日的军团战挑战次数已满
            case Lite.ErrorCode.GuildCombatNoCount:
                // Clears the arena applying flag, so the player can try another challenge after
                // the limit prompt.
                ArenaManager.MyArenaManager.applying = false;
                UIFontEffectManager.AddFontEffect("guildCombatNoCount", null);
                break;
            #endregion
            //开启军团技能失败，没有足够的军团贡献度
            case Lite.ErrorCode.OpenGuildSkillNoContribution:
                UIFontEffectManager.AddFontEffect("guildSkillOpenNoGold", null);
                break;
            //提升军团技能等级失败，没有足够的军团贡献度
            case Lite.ErrorCode.UpGuildSkillNoContribution:
                UIFontEffectManager.AddFontEffect("guildSkillUpLevelNoGold", null);
                break;
            //提升军团技能等级失败，军团技能等级已达最大
            case Lite.ErrorCode.UpGuildSkillLevelFailure:
                UIFontEffectManager.AddFontEffect("guildSkillUpLevelMax", null);
                break;
        }
        // Same hourglass reset as OnGameEventHander, so a failed request also ends its spinner.
        if (GlobalTools.Instance.onShaLou != null)
            GlobalTools.Instance.onShaLou.Invoke(false);
    }

    public GlobalTools.chatInfor GetChatInfo(string str)
    {
        // Splits a stored line on '#'. "#2<1, >Sys#Hi" gives "", "2<1, >Sys" and "Hi": the text
        // becomes "Hi", and the prefix is rebuilt as "#2<1, >Sys#". A line needs at least two '#',
        // and text after a third '#' is not included.
        string[] chatInforArray = str.Split('#');
        GlobalTools.chatInfor info = new GlobalTools.chatInfor();
        // Every line is given channel 6; the Guild_Chat type-4 path builds its own info with
        // channel 4.
        info.channel = 6;
        info.content = chatInforArray[2];
        string exInfo1 = string.Empty;
        exInfo1 = chatInforArray[0] + "#" + chatInforArray[1] + "#";
        string exInfo2 = string.Empty;
        string target = string.Empty;
        info.exInfor = exInfo1;
        info.exInfor2 = exInfo2;
        info.target = target;
        return info;
    }

    /// <summary>
    /// 成员列表排序
    /// </summary>
    public void SortGuildMember()
    {
        // Copies the members, sorts them by BattlePower from highest to lowest, then clears and
        // refills the dictionary in that order: 1500, 3000 and 800 become 3000, 1500 and 800. The
        // contents and keys stay the same.
        List<GuildMemberInfo> temp = dic_GuildMemberList.Values.ToList();
        temp.Sort(delegate(Lite.Guild.GuildMemberInfo info, Lite.Guild.GuildMemberInfo memberInfo)
        {
            return -info.BattlePower.CompareTo(memberInfo.BattlePower);
        });
        dic_GuildMemberList.Clear();
        foreach (var member in temp)
        {
            if (!dic_GuildMemberList.ContainsKey(member.m_memberID))
            {
                dic_GuildMemberList.Add(member.m_memberID, member);
            }
        }
    }
}
