/*
 * 跟矿区相关的都由此管理
 */
using System;

/// <summary>
/// One mine slot as the client sees it: owner, type, timers and accrued reward, plus the requests a
/// player can make on it. Its methods read and write the shared MineManager, for example to reset
/// or stamp the slot at MyMine.nID.
/// </summary>
public class SingleMine
{
    /// <summary>
    /// The bits above the lowest eight hold the level that nHoleKey reads. Zero means no level.
    /// </summary>
    public int nKey;
    public int nPageID;
    public int nID;
    //该矿场被领取的时间
    public System.DateTime? PickTime;
    /// <summary>
    /// m_State treats -1 as no owner and the hero's RoleID as the hero's own mine. Init sets this
    /// back to -1.
    /// </summary>
    public long nPlayerID;
    public string PlayerName = string.Empty;
    public MineType type = MineType.Mine_Low;
    public MoneyType moneyType = MoneyType.MoneyType_Gold;
    public int FightPower;

    //该矿场开启的时间
    public DateTime? BeginTime;

    // 跑马灯时间
    public string battleStartTimeStr;

    // 领取奖励时间
    public string rewardStartTimeStr;

    //该矿场进入完全保护的时间
    public DateTime? ProtectedBeginTime;
    /// <summary>
    /// Starts at -1.
    /// </summary>
    public int leftProtectedTimeInSeconds = -1;
    /// <summary>
    /// 完全保护的结束时间
    /// </summary>
    public DateTime? ProtectedOverTime;

    /// <summary>
    /// Copied into ArenaManager.m_SidekickTemp when a rob or occupy is set up. Init sets it back to
    /// -1.
    /// </summary>
    public long m_SidekickID = -1;
    public int m_nGuildID = -1;

    // 上次收益时间
    public DateTime? WardTime;
    // 当前累计奖励
    public int rewardMoney;

    /// <summary>
    /// Maps the level in nKey to the first MineConfig key whose MinLv..MaxLv range contains it. For
    /// example, nKey 2563 shifts to level 10, which matches a config with MinLv 1 and MaxLv 20 if
    /// that is the first match. Returns -1 for nKey 0 or when no range matches.
    /// </summary>
    public int nHoleKey
    {
        get
        {
            if (nKey == 0)
                return -1;
            int nLv = (nKey >> 8);
            foreach (int key in MineConfig.dic.Keys)
            {
                if (MineConfig.dic[key].MinLv <= nLv && MineConfig.dic[key].MaxLv >= nLv)
                {
                    return key;
                }
            }
            return -1;
        }
    }
    /// <summary>
    /// Worked out on each read from nPlayerID and the hero's RoleID; nothing is stored.
    /// </summary>
    public MineState m_State 
    {
        get
        {
            if (nPlayerID == -1)
                return MineState.Mine_None;
            if (nPlayerID != Hero.MyHero.myRoleData.RoleID)
            {
                return MineState.Mine_Other;
            }
            return MineState.Mine_Mine_Digging;
        }
    }

    //该矿场被锁定的时间
    public System.DateTime? RewardStartTimeDT()
    {
        // Parses the stored string on every call with Convert.ToDateTime, which throws
        // FormatException for text it cannot read. A null string gives null.
        if (rewardStartTimeStr != null)
        {
            return System.Convert.ToDateTime(rewardStartTimeStr);
        }
        return null;
    }

    //该矿场进入完全保护的剩余时间 
    public TimeSpan ProtectdTimeLeft() 
    {
        // Negative once the protection end has passed, and zero when no end time is set.
        if (ProtectedOverTime != null)
        {
            DateTime now = LocalTimeAdjustment.Localtimeadjustment.Now;
            TimeSpan spanLeft = (DateTime)ProtectedOverTime - now;
            return spanLeft;
        }
        return default(TimeSpan);
    }

    public TimeSpan LeftTime()
    {
        // Time left until eight hours after BeginTime, by the adjusted clock. For example,
        // BeginTime 10:00 and now 15:30 give 2:30:00. The result goes negative after that point
        // and is zero with no BeginTime.
        if (BeginTime != null)
        {
            DateTime now = LocalTimeAdjustment.Localtimeadjustment.Now;

            DateTime time = (DateTime)BeginTime;

            time = time.AddHours(8);

            TimeSpan spanLeft = time - now;

            return spanLeft;
        }
        return default(TimeSpan);
    }


    /// <summary>
    /// Clears ownership and reward data. nKey, type, page and protection times are kept.
    /// </summary>
    public void Init()
    {
        nPlayerID = -1;
        PlayerName = string.Empty;
        FightPower = 0;
        BeginTime = null;
        m_SidekickID = -1;
        m_nGuildID = -1;
        PickTime = null;
        rewardMoney = 0;
    }
    public int GetAward()
    {
        // Nothing accrues without a WardTime or when nPlayerID is 0.
        if (WardTime != null && nPlayerID != 0)
        {
            DateTime now = LocalTimeAdjustment.Localtimeadjustment.Now;
            TimeSpan span = now - (DateTime)WardTime;
            // Minutes since the last collection, capped at 480. For example, 200.7 minutes at a
            // Low rate of 3 gives (int)200.7 * 3 = 600. A WardTime in the future returns 0.
            double total = span.TotalMinutes > 480f ? 480f : span.TotalMinutes;
            if (total < 0)
                return 0;
            // Types not listed fall through to 0.
            if (type == MineType.Mine_Low)
            {
                return MineConfig.dic[nHoleKey].Low * (int)total ;
            }
            else if (type == MineType.Mine_Medium)
            {
                return MineConfig.dic[nHoleKey].Medium * (int)total;
            }
            else if (type == MineType.Mine_High)
            {
                return MineConfig.dic[nHoleKey].High * (int)total;
            }
        }
        return 0;
    }

    public int GetAwardEachHour()
    {
        // Uses the same per-minute rates as GetAward, times 60. An unknown nHoleKey gives 0.
        if (MineConfig.dic.ContainsKey(nHoleKey))
        {
            if (type == MineType.Mine_Low)
            {
                return MineConfig.dic[nHoleKey].Low * 60;
            }
            else if (type == MineType.Mine_Medium)
            {
                return MineConfig.dic[nHoleKey].Medium * 60;
            }
            else if (type == MineType.Mine_High)
            {
                return MineConfig.dic[nHoleKey].High * 60;
            }
        }
        return 0;
    }

    public void OnClickSingleMine()
    {
        // Sends the same reward request with argument 0 as ApplyGetAward, but without its time
        // checks or local updates.
        NetLogic.Instance.NetWork_HoleBattle_GetWard(0);
    }
    public void ApplyRob()
    {
        // Robbing one's own mine does nothing.
        if (nPlayerID == Hero.MyHero.myRoleData.RoleID)
            return;
        if (MineManager.MyMineManager.GetCanRobTime() <= 0)
        {
            // The font-effect event takes a text key, null and true.
            object[] param = new object[] { "NotEnoughRobTime", null, true };
            Game.Instance.AddNewEvent(GameETypes.UI_ONFONTEFFECT, param);
            return;
        }
        if (Game.Instance.NetWorkOk())
        {
            // Clears leftover gold state and arena opponents before the sidekick picker opens.
            MineManager.MyMineManager.m_nMyGold = 0;
            MineManager.MyMineManager.m_bCanGet = false;
            ArenaManager.MyArenaManager.m_OppoIDs.Clear();
            ArenaManager.MyArenaManager.m_MultiOpponents.Clear();
            ArenaManager.MyArenaManager.m_SidekickTemp = m_SidekickID;

            SidekickManager.MyManager.CleanSidekick();
            // Setting null before adding makes this mine's ApplyRobMine the only handler run when
            // the player confirms.
            SidekickManager.MyManager.onClickEnter = null;
            SidekickManager.MyManager.onClickEnter += ApplyRobMine;

            SidekickManager.MyManager.ApplyOpenSidekickUIMine();
        }
    }
    //抢占他人矿区支持直接用钻石扣除次数
    private void ApplyRobMine() 
    {
        // The static field keeps the last target across all SingleMine instances.
        MineManager.currentRobbedHoleID = nID;
        NetLogic.Instance.NetWork_HoleBattle_TakeMyHole(nPageID, nID);
    }
    public void ApplyOccupy()
    {
     
        if (Game.Instance.NetWorkOk())
        {
            // With no rob count left, the message depends on gems: NotEnoughGem when the buy cost
            // exceeds the hero's gems, otherwise NotEnoughRobTime. Nothing is sent in either case.
            if (MineManager.MyMineManager.GetCanRobTime() <= 0)
            {
                if (MineManager.MyMineManager.GetRobNeedGem() > Hero.MyHero.Gem)
                {
                    object[] param = new object[] { "NotEnoughGem", null, true };
                    Game.Instance.AddNewEvent(GameETypes.UI_ONFONTEFFECT, param);
                }
                else
                {
                    object[] param = new object[] { "NotEnoughRobTime", null, true };
                    Game.Instance.AddNewEvent(GameETypes.UI_ONFONTEFFECT, param);
                }
                return;
            }

            // Unlike ApplyRob, this path leaves m_nMyGold and m_bCanGet untouched and does not
            // skip the hero's own mine.
            ArenaManager.MyArenaManager.m_OppoIDs.Clear();
            ArenaManager.MyArenaManager.m_MultiOpponents.Clear();
            ArenaManager.MyArenaManager.m_SidekickTemp = m_SidekickID;

            SidekickManager.MyManager.CleanSidekick();
            SidekickManager.MyManager.onClickEnter = null;
            SidekickManager.MyManager.onClickEnter += ApplyRobMine;

            SidekickManager.MyManager.ApplyOpenSidekickUIMine();
        }
    }
    public void ApplyRecoverMine()
    {
        if (Game.Instance.NetWorkOk())
        {
            // The local slot is reset right after the request is sent, without waiting for a
            // reply. UI_MineInfo then refreshes the views through MineManager's handler.
            NetLogic.Instance.NetWork_HoleBattle_GiveUp();

            if (MineManager.MyMineManager.MyMine != null)
            {
                MineManager.MyMineManager.m_MineArea[MineManager.MyMineManager.MyMine.nID].Init();
            }

            Game.Instance.AddNewEvent(GameETypes.UI_MineInfo, null);
        }
    }
    public void ApplyGetAward()
    {
        if (Game.Instance.NetWorkOk())
        {
            // Needs a parsable reward start time; without one nothing happens.
            if (RewardStartTimeDT() == null)
                return;
            DateTime time = (DateTime)RewardStartTimeDT();
            DateTime now = LocalTimeAdjustment.Localtimeadjustment.Now;
            if (PickTime != null)
            {
                // After an earlier pick, another is refused until more than 120 minutes have
                // passed.
                if ((now - (DateTime)PickTime).TotalMinutes <= 120)
                {
                    object[] param = new object[] { "NotEnoughOccupyTime", null, true };
                    Game.Instance.AddNewEvent(GameETypes.UI_ONFONTEFFECT, param);
                    return;
                }
            }
            else
            {
                // Before the first pick, the reward start time must already be reached.
                TimeSpan span = now - time;
                double total = span.TotalSeconds;

                if (total < 0)
                {
                    object[] param = new object[] { "NotEnoughOccupyTime", null, true };
                    Game.Instance.AddNewEvent(GameETypes.UI_ONFONTEFFECT, param);
                    return;
                }
                
            }
            NetLogic.Instance.NetWork_HoleBattle_GetWard(0);
           
            // This object's PickTime and the WardTime of the slot at MyMine.nID get the same clock
            // time, so GetAward counts from now.
            PickTime = LocalTimeAdjustment.Localtimeadjustment.Now;
            if (MineManager.MyMineManager.MyMine != null)
            {
                MineManager.MyMineManager.m_MineArea[MineManager.MyMineManager.MyMine.nID].WardTime = LocalTimeAdjustment.Localtimeadjustment.Now;
            }
            // The callbacks are fired directly here, not through a UI_MineInfo event.
            if (MineManager.MyMineManager.onRefreshMyState != null)
                MineManager.MyMineManager.onRefreshMyState();
            if (MineManager.MyMineManager.onRefreshPage != null)
                MineManager.MyMineManager.onRefreshPage();
        }
    }
}
/// <summary>
/// Holds the hero's mine page: up to MaxMine slots, rob and buy counters, and the hero's own mine.
/// Views register voidDelgate callbacks, which fire when a UI_MineInfo game event arrives.
/// </summary>
public class MineManager
{
    /// <summary>
    /// Stays -1 until a rob is requested.
    /// </summary>
    static public int currentRobbedHoleID = -1;
    public delegate void voidDelgate();

    public const int MaxMine = 12;
    static private MineManager mInstance;

    

    public int minLv;
    public int maxLv;
    public int totalseconds;

    /// <summary>
    /// Elements start as null. Clean swaps in a new array of nulls, so slots must be filled before
    /// any code reads m_MineArea[i].
    /// </summary>
    public SingleMine[] m_MineArea = new SingleMine[MaxMine];

    /// <summary>
    /// These counters are compared with the VIP limits in GetCanBuyRobTime and GetCanRobTime.
    /// </summary>
    public int BuyRobTime;
    public int RobTime;

    public bool m_bCanGet;
    public int m_nMyGold;
    public SingleMine MyMine;

    public voidDelgate onOpenPage;
    public voidDelgate onRefreshMyState;
    public voidDelgate onRefreshPage;
    public voidDelgate onRefreshLeftTime;

    public MineManager()
    {
        // Subscribes once per instance. With the singleton this happens on first access.
        Game.Instance.onGameEvent += OnGameEventHander;
    }

    static public MineManager MyMineManager
    {
        get
        {
            CreateInstance();
            return mInstance;
        }
    }
    static public void CreateInstance()
    {
        if (mInstance == null)
        {
            mInstance = new MineManager();

        }
    }

    /// <summary>
    /// Resets counters and own-mine state. The event subscription made in the constructor stays in
    /// place.
    /// </summary>
    public void Clean()
    {
        BuyRobTime = 0;
        RobTime = 0;
        m_bCanGet = false;
        m_nMyGold = 0;
        m_MineArea = new SingleMine[MaxMine];
        MyMine = null;
    }
    public const int NeedGem = 50;
    public const int ObservNeedGem = 5;
    public int MaxRobTime 
    {
        get
        {
            // Reads the rob limit from the VIP row for the hero's level. A level missing from
            // VIP.dic throws.
            return VIP.dic[Hero.MyHero.myRoleData.mVIPLevel].stonetimes;
        }
    }

    public int MaxBuyRobTime
    {
        get
        {
            return VIP.dic[Hero.MyHero.myRoleData.mVIPLevel].buystonetimes;
        }
    }

    public bool m_bIsOccupyingMine  
    { 
        get
        {
            return !(MyMine == null);
        }
    }

    /// <summary>
    /// Returns half the accrued award of the first slot whose PlayerName matches name. An empty
    /// name never matches, so it gives 0.
    /// </summary>
    public int GetResultAward(string name)
    {
        foreach (SingleMine mine in m_MineArea)
        {
            if (mine.PlayerName != string.Empty && mine.PlayerName == name)
            {
                return mine.GetAward() / 2;
            }
        }
        return 0;
    }

    /// <summary>
    /// Level range of the config that contains the first slot's level. With several matches the
    /// last one enumerated wins; with none, both stay 0.
    /// </summary>
    public void GetAreaLevel(ref int min, ref int max)
    {
        min = 0;
        max = 0;
        int nLv = m_MineArea[0].nKey >> 8;
        foreach (int key in MineConfig.dic.Keys)
        {
            if (MineConfig.dic[key].MinLv <= nLv && MineConfig.dic[key].MaxLv >= nLv)
            {
                min = MineConfig.dic[key].MinLv;
                max = MineConfig.dic[key].MaxLv;
            }
        }
    }

    public int GetCanBuyRobTime() 
    {
        // Remaining purchases, floored at 0. For example, a limit of 3 with 5 bought gives 0, not
        // -2.
        return MaxBuyRobTime - BuyRobTime > 0 ? MaxBuyRobTime - BuyRobTime : 0;
    }

    public void ApplyMyMine()
    {
    }

    public void ApplyBuyRobTime()
    {
        if (Game.Instance.NetWorkOk())
        {
            if (GetCanBuyRobTime() <= 0)
            {
                object[] param = new object[] { "NotEnoughBuyRobTime", null, true };
                Game.Instance.AddNewEvent(GameETypes.UI_ONFONTEFFECT, param);return;
            }
            if (GetRobNeedGem() > Hero.MyHero.Gem)
            {
                object[] param = new object[] { "NotEnoughGem", null, true };
                Game.Instance.AddNewEvent(GameETypes.UI_ONFONTEFFECT, param); return;
            }
            // onShaLou(true) is raised before the request, and the UI_MineInfo handler later
            // passes false.
            if (GlobalTools.Instance.onShaLou != null)
            {
                GlobalTools.Instance.onShaLou(true);
            }
            NetLogic.Instance.CostMoneyAndOther(25, 0, -1, null,-1);
        }
    }

    public int GetCanRobTime()
    {
        return MaxRobTime - RobTime > 0 ? MaxRobTime - RobTime : 0;
    }
    public int GetRobNeedGem() 
    {
        // Costs NeedGem while purchases remain and 0 once none are left, so a gem check against it
        // then always passes.
        return MaxBuyRobTime - BuyRobTime > 0 ? NeedGem : 0;
    }

    public void ApplyRefreshPage()
    {
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.NetWork_HoleBattle_Refresh();
            if (GlobalTools.Instance.onShaLou != null)
            {
                GlobalTools.Instance.onShaLou(true);
            }
        }
    }

    public void ApplyAll()
    {
        if (Game.Instance.NetWorkOk())
        {         
             NetLogic.Instance.NetWork_HoleBattle_OpenUI();
             if (GlobalTools.Instance.onShaLou != null)
             {
                 GlobalTools.Instance.onShaLou(true);
             }
        }

    }

    public void ApplyGetLeftAward()
    {
        // Argument 1 collects the leftover reward. Local gold is zeroed and the views refreshed at
        // once, without waiting for a reply.
        NetLogic.Instance.NetWork_HoleBattle_GetWard(1);
        MyMineManager.m_nMyGold = 0;
        MyMineManager.m_bCanGet = false;
        Game.Instance.AddNewEvent(GameETypes.UI_MineInfo, null);
    }

    public void ApplyGetMyAward() 
    {
        if (MyMine != null)
        {
            MyMine.ApplyGetAward();
        }
    }

    public void ApplyObserv()
    {
        // This gem check runs even when the network is down, and no gems are deducted here.
        if (Hero.MyHero.Gem < ObservNeedGem)
        {
            object[] param = new object[] { "NotEnoughGem", null, true };
            Game.Instance.AddNewEvent(GameETypes.UI_ONFONTEFFECT, param); return;
        }
        if (Game.Instance.NetWorkOk())
        { 
            // Uses the first slot's nKey and nPageID, so m_MineArea[0] must be filled.
            NetLogic.Instance.NetWork_HoleBattle_ShowAllBattle(m_MineArea[0].nKey, m_MineArea[0].nPageID);
            if (GlobalTools.Instance.onShaLou != null)
            {
                GlobalTools.Instance.onShaLou(true); 
            }
        }
    }

    private void OnGameEventHander(GameEventArgs args)
    {
        // Only UI_MineInfo is handled. It turns onShaLou off and then fires the refresh callbacks
        // that are set, in this order; onOpenPage is not called.
        switch(args.Type)
        {
            case GameETypes.UI_MineInfo:
                if(GlobalTools.Instance.onShaLou != null)
                {
                    GlobalTools.Instance.onShaLou(false); 
                }
                

                if(onRefreshMyState != null)
                    onRefreshMyState();
                if(onRefreshPage != null)
                    onRefreshPage();
                if (onRefreshLeftTime != null)
                    onRefreshLeftTime();
               
                break;
        }
    }
}
