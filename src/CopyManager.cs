/*
 * Holds the hero's copy (dungeon) state: the current copy, the challenge modes (records, ranks,
 * skip targets, rewards of the last round) and the multiplayer copy team. The Apply methods send
 * their NetLogic request; the reply handlers in NetLogic.Challenge.cs fill the fields and queue a
 * game event, which OnGameEventHandler turns into the matching callback for the screens.
 * The challenge modes are the COPY_TYPE_CHALLENGE rows of CopyConfig in id order (UpdateCopy).
 */
using System.Collections.Generic;

public class CopyManager
{
    public delegate void voidDelegate();

    private static CopyManager mInstance;

    public static CopyManager MyCopyManager
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new CopyManager();
            }
            return mInstance;
        }
    }

    public CopyManager()
    {
        Game.Instance.onGameEvent += OnGameEventHandler;
        UpdateCopy();
    }

    public voidDelegate onRefreshChallengeInfo;
    public voidDelegate onReceiveChallengePlayer;
    public voidDelegate onUpdateMultiPlayer;
    public voidDelegate onCreateMultiGame;
    public voidDelegate onJoinMultiGame;

    // ---- current copy ----
    public int m_nCurrentCopyID;
    public int m_nCurrentCopyType;
    /// <summary>Set when the main screen should open the copy screen on return to the city.</summary>
    public bool IsShowFubenUI;

    // ---- challenge ----
    /// <summary>The number of challenge tabs.</summary>
    public int ChallengeNum = 3;
    /// <summary>The challenge mode being played, or -1.</summary>
    public int m_nCurrentChallenge = -1;
    /// <summary>The mode of the last start request, taken over by its reply.</summary>
    public int m_nApplyChallenge = -1;
    public int m_nCurrentTurn;
    public bool m_bIsInChallenge;
    public bool m_bAutoChallenge;
    public bool m_bIsCanJump;
    public bool IsOpenMultiRward;
    public int TodayChallengeLeftTime;
    public int MaxToday;
    /// <summary>Per mode: the hero's rank in it (negative: not ranked).</summary>
    public int[] MyChallengeLevel;
    /// <summary>Per mode: the hero's best turn.</summary>
    public int[] MyChallengeRank = new int[3];
    /// <summary>Per mode: the turn a skip leads to, -1 when the mode cannot be skipped.</summary>
    public int[] MyChallengeJump = new int[] { -1, -1, -1 };
    /// <summary>Per mode: what a skip gives.</summary>
    public int[] MyChallengeReward = new int[3];
    public int RoundRewardExp;
    public int RoundRewardMedal;
    public int RoundRewardSP;
    public int RoundRewardFirstGem;
    public MonsterCreator m_MonsterCreator = new MonsterCreator();
    /// <summary>The city's scene, where the hero comes back to.</summary>
    public const string CityScene = "MainCity";

    private List<CopyConfig> m_ChallengeCopies = new List<CopyConfig>();
    private List<ChallengePlayerInfo> m_ChallengePlayers = new List<ChallengePlayerInfo>();

    // ---- multiplayer copy ----
    public bool m_bIsApplying;
    public bool m_bIsApplyingDemonSquare;
    public int m_nMultiGameCopyID;
    public long m_nMultiGameLeaderID;
    public List<MultiPlayerInfo> m_MultiPlayerList = new List<MultiPlayerInfo>();

    /// <summary>Rebuilds the challenge modes from CopyConfig: its challenge rows, by id.</summary>
    public void UpdateCopy()
    {
        m_ChallengeCopies.Clear();
        foreach (CopyConfig copy in CopyConfig.dic.Values)
        {
            if (copy.m_nCopyType == (int)CopyType.COPY_TYPE_CHALLENGE)
            {
                m_ChallengeCopies.Add(copy);
            }
        }
        m_ChallengeCopies.Sort((a, b) => a.m_nID.CompareTo(b.m_nID));
    }

    private CopyConfig GetChallengeCopy(int index)
    {
        if (index < 0 || index >= m_ChallengeCopies.Count)
        {
            return null;
        }
        return m_ChallengeCopies[index];
    }

    /// <summary>The copy id of a challenge mode, or 0.</summary>
    public int GetChallengeCopyID(int index)
    {
        CopyConfig copy = GetChallengeCopy(index);
        return copy == null ? 0 : copy.m_nID;
    }

    /// <summary>How many challenge modes the hero's level opens.</summary>
    public int GetChallengeCopyNum()
    {
        int num = 0;
        foreach (CopyConfig copy in m_ChallengeCopies)
        {
            if (copy.m_nLevel <= Hero.MyHero.Level)
            {
                num++;
            }
        }
        return num;
    }

    public string GetChallengeCopyName(int index)
    {
        CopyConfig copy = GetChallengeCopy(index);
        return copy == null ? string.Empty : copy.m_szName;
    }

    public int GetChallengeCopyMinLv(int index)
    {
        CopyConfig copy = GetChallengeCopy(index);
        return copy == null ? 0 : copy.m_nLevel;
    }

    public string GetChallengeCopyPic(int index)
    {
        CopyConfig copy = GetChallengeCopy(index);
        return copy == null ? string.Empty : copy.m_szIcon;
    }

    public int GetChallengeReward(int index)
    {
        if (MyChallengeReward == null || index < 0 || index >= MyChallengeReward.Length)
        {
            return 0;
        }
        return MyChallengeReward[index];
    }

    /// <summary>The last received ranking of a challenge mode, or null when none has come.</summary>
    public ChallengePlayerInfo[] GetChallengePlayerList()
    {
        if (m_ChallengePlayers.Count == 0)
        {
            return null;
        }
        return m_ChallengePlayers.ToArray();
    }

    public void SetChallengePlayerList(List<ChallengePlayerInfo> players)
    {
        m_ChallengePlayers = players;
    }

    public string GetCopyName(int copyID)
    {
        CopyConfig copy;
        return CopyConfig.dic.TryGetValue(copyID, out copy) ? copy.m_szName : string.Empty;
    }

    public int GetCopyLevel(int copyID)
    {
        CopyConfig copy;
        return CopyConfig.dic.TryGetValue(copyID, out copy) ? copy.m_nLevel : 0;
    }

    /// <summary>
    /// Enters a copy: its scene (CopyConfig) is loaded with the hero in it. A challenge asks for
    /// its first round, whose reply brings the monsters; another copy has them at once. The hero's
    /// death leaves the copy.
    /// </summary>
    public void EnterCopy(int copyID)
    {
        CopyConfig copy;
        if (!CopyConfig.dic.TryGetValue(copyID, out copy))
        {
            return;
        }
        m_nCurrentCopyID = copyID;
        m_nCurrentCopyType = copy.m_nCopyType;
        Hero.MyHero.InCity = false;
        GameSceneManager.LoadScene(copy.m_SceneName);
        Hero.MyHero.m_Controller.m_MainHealth.OnDie += OnHeroDie;
        if (m_bIsInChallenge)
        {
            ApplyStartRound();
        }
        else
        {
            m_MonsterCreator.BeginTurn(copyID);
        }
    }

    private void OnHeroDie(Health health)
    {
        GameTipManager.instance.AddReson(GameTipManager.TIP_RESON.DEATH);
        Game.Instance.AddNewEvent(GameETypes.Copy_Leave, null);
    }

    /// <summary>A won round's screen closed by the player ends the challenge, unless it goes on by itself.</summary>
    private void OnWinClosed(UnityEngine.GameObject go)
    {
        if (!m_bAutoChallenge)
        {
            Game.Instance.AddNewEvent(GameETypes.Copy_Leave, null);
        }
    }

    /// <summary>Back from a copy or a fight to the city's scene, under the main screen; a shared copy's room is left.</summary>
    public void BackToCity()
    {
        MultiplayManager.Instance.LeaveRoom();
        m_bIsInChallenge = false;
        m_MonsterCreator.TurnBegin = false;
        m_MonsterCreator.m_bLeaveWhenDropsIn = false;
        m_nCurrentCopyID = 0;
        Hero.MyHero.InCity = true;
        CommonUIManager.Instance.HideAll(false);
        GameSceneManager.LoadScene(CityScene);
    }

    private static void ShaLou(bool on)
    {
        if (GlobalTools.Instance.onShaLou != null)
        {
            GlobalTools.Instance.onShaLou(on);
        }
    }

    public void ApplyMyChallengeInfo()
    {
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.GetChallengeInfo();
            ShaLou(true);
        }
    }

    public void ApplyStartChallenge(int index, bool bSkip)
    {
        if (Game.Instance.NetWorkOk())
        {
            m_nApplyChallenge = index;
            NetLogic.Instance.StartChallenge(index, bSkip);
            ShaLou(true);
        }
    }

    public void ApplyJumpChallenge(int index)
    {
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.JumpChallenge(index);
            ShaLou(true);
        }
    }

    public void ApplyOpenMultiReward()
    {
        if (IsOpenMultiRward)
        {
            return;
        }
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.OpenChallengeMultiReward();
        }
    }

    /// <summary>Asks for the next round of the challenge being played.</summary>
    public void ApplyStartRound()
    {
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.StartChallengeRound(m_nCurrentChallenge, m_nCurrentTurn + 1);
        }
    }

    public void ApplyMultiInfo()
    {
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.GetMultiCopyInfo();
        }
    }

    public void ReadyMultiCopy(bool ready)
    {
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.ReadyMultiCopy(m_nMultiGameCopyID, ready);
        }
    }

    public void DismissMultiGame()
    {
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.DismissMultiGame(m_nMultiGameCopyID);
        }
    }

    public void StopApplyJoin()
    {
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.StopApplyJoin(m_nMultiGameCopyID);
        }
    }

    private void OnGameEventHandler(GameEventArgs args)
    {
        switch (args.Type)
        {
            case GameETypes.Challenge_RefreshInfo:
                ShaLou(false);
                if (onRefreshChallengeInfo != null)
                    onRefreshChallengeInfo();
                break;
            case GameETypes.Challenge_Start:
                // The challenge scene takes over: every screen closes.
                ShaLou(false);
                CommonUIManager.Instance.HideAll(false);
                EnterCopy(m_nCurrentCopyID);
                break;
            case GameETypes.Challenge_RoundWin:
                CommonUIManager.Instance.ShowUI(ID_FRAME.ID_CHALLENGE_WIN_FRAME);
                ChallengeWinFrame win = (ChallengeWinFrame)CommonUIManager.Instance.GetFrame(ID_FRAME.ID_CHALLENGE_WIN_FRAME);
                win.btn_Close.onClick -= OnWinClosed;
                win.btn_Close.onClick += OnWinClosed;
                break;
            case GameETypes.MultiCopy_Start:
                CommonUIManager.Instance.HideAll(false);
                // The team's copy is a room shared with its members, whose master is the leader.
                MultiplayManager.Instance.IsMaster = m_nMultiGameLeaderID == Hero.MyHero.myRoleData.RoleID;
                MultiplayManager.Instance.SetRoomInfo(m_nMultiGameCopyID, GetCopyName(m_nMultiGameCopyID), m_nMultiGameCopyID, SCENETYPE.SCENETYPE_MULTI_COPY);
                EnterCopy(m_nMultiGameCopyID);
                break;
            case GameETypes.WorldBoss_EnterRoom:
                // The world boss's room: the boss's copy, with the fight's screen over it.
                CommonUIManager.Instance.HideAll(false);
                EnterCopy(m_nCurrentCopyID);
                CommonUIManager.Instance.ShowUI(ID_FRAME.ID_WORLD_BOSS_FRAME);
                break;
            case GameETypes.Copy_Leave:
                BackToCity();
                break;
            case GameETypes.Challenge_PlayerList:
                if (onReceiveChallengePlayer != null)
                    onReceiveChallengePlayer();
                break;
            case GameETypes.MultiCopy_UpdatePlayer:
                if (onUpdateMultiPlayer != null)
                    onUpdateMultiPlayer();
                break;
            case GameETypes.MultiCopy_ReadyCheck:
                CommonUIManager.Instance.ShowUI(ID_FRAME.ID_MUTI_PLAYER_FUBEN_TIP_FRAME);
                break;
        }
    }
}
