/*
 * Holds the hero's arena state: the kind of the current fight, its opponents (their role data and,
 * once spawned, their scene objects), the fight's end time, the ranking page with the hero's own
 * rank and score, and the ranking and clearing gift states. The Apply methods send their NetLogic
 * request; the reply handlers in NetLogic.Challenge.cs fill the fields and queue a game event,
 * which OnGameEventHandler turns into the screens' callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ArenaManager
{
    public delegate void voidDelegate();
    public delegate void PkEndDelegate(PkResult result);

    private static ArenaManager mInstance;

    public static ArenaManager MyArenaManager
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new ArenaManager();
            }
            return mInstance;
        }
    }

    public ArenaManager()
    {
        Game.Instance.onGameEvent += OnGameEventHandler;
    }

    /// <summary>The scene of the arena fights.</summary>
    public const string PKScene = "GuildWar";

    public voidDelegate onOpenRankListUI;
    public voidDelegate onRefreshRankFrame;
    public PkEndDelegate onEndBattle;

    // ---- the fight ----
    public PKType m_PkType = PKType.PK_None;
    /// <summary>Keeps the hero in place while the pre-fight panel is up.</summary>
    public bool bcantmove;
    /// <summary>Set while a fight request waits for its answer.</summary>
    public bool applying;
    /// <summary>The role ids of the opponents asked for.</summary>
    public List<long> m_OppoIDs = new List<long>();
    /// <summary>The opponents' role data, in the order of the reply.</summary>
    public List<RoleDataRaw> m_MultiOpponents = new List<RoleDataRaw>();
    /// <summary>The opponents' objects in the fight scene, in the same order.</summary>
    public List<GameObject> RankOpponents = new List<GameObject>();
    /// <summary>The sidekick taken into a mine fight, or -1.</summary>
    public long m_SidekickTemp = -1;
    /// <summary>The cost of the next buff refresh; 0 when it is free.</summary>
    public int AddSlotCost;
    /// <summary>When the current fight ends, by the adjusted clock; null with no fight.</summary>
    public DateTime? m_PKEndTime;

    /// <summary>Seconds left in the fight, or -1 with no fight.</summary>
    public float m_fPKLeftTime
    {
        get
        {
            if (m_PKEndTime == null)
            {
                return -1f;
            }
            return (float)((DateTime)m_PKEndTime - LocalTimeAdjustment.Localtimeadjustment.Now).TotalSeconds;
        }
    }

    // ---- ranking ----
    public int m_nRankPage;
    public List<RankPlayerInfo> m_RankChallengePlayer = new List<RankPlayerInfo>();
    public int m_nMyRank;
    public int m_nRankScore;
    public GiftStatus m_RankGift = GiftStatus.Gift_None;
    public GiftStatus m_ClearGift = GiftStatus.Gift_None;

    /// <summary>The number of arena reward rows.</summary>
    public int ArenaWardNum
    {
        get { return ArenaWard.dic.Count; }
    }

    private static void ShaLou(bool on)
    {
        if (GlobalTools.Instance.onShaLou != null)
        {
            GlobalTools.Instance.onShaLou(on);
        }
    }

    /// <summary>Asks for the role data of the opponents in m_OppoIDs for a fight of this kind.</summary>
    public void ApplyOpponentsInfo(PKType type)
    {
        m_PkType = type;
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.GetPkOpponentsInfo((byte)type, m_OppoIDs.ToArray(), m_SidekickTemp);
        }
    }

    public void ApplyRefreshBuff()
    {
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.RefreshPkBuff();
        }
    }

    public void LeavePK()
    {
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.LeavePK((byte)m_PkType);
        }
    }

    /// <summary>
    /// Claims an arena gift of a kind (GiftType, or 2 from the hero ranking screen); the reply
    /// brings the new state of both gifts.
    /// </summary>
    public void ApplyGetChallengeGift(int type, int param)
    {
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.GetChallengeGift(type, param);
            ShaLou(true);
        }
    }

    public void ApplyRankNextPage()
    {
        ApplyRankPage(m_nRankPage + 1);
    }

    public void ApplyRankPrevPage()
    {
        ApplyRankPage(m_nRankPage > 0 ? m_nRankPage - 1 : 0);
    }

    /// <summary>Asks for a page of the hero ranking; the way in asks for the first, 0.</summary>
    public void ApplyRankPage(int page)
    {
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.GetArenaRankPage(page);
        }
    }

    /// <summary>
    /// The fight's scene with the hero in it and the opponents before him, in RankOpponents: each
    /// a fighter of the opponent's HP that comes to life when the countdown ends
    /// (PlayerController.OnBeginPK). The fall of the hero or of an opponent ends the fight.
    /// </summary>
    private void EnterPKScene()
    {
        Hero.MyHero.InCity = false;
        GameSceneManager.LoadScene(PKScene);
        Hero.MyHero.m_Controller.m_MainHealth.OnDie += OnFighterDie;
        RankOpponents.Clear();
        for (int i = 0; i < m_MultiOpponents.Count; i++)
        {
            MonsterAI ai = MonsterCreator.CreateBody("Player/" + m_MultiOpponents[i].RoleType, GameSceneManager.StartPoint + new Vector3(2f * i, 0f, 6f), m_MultiOpponents[i].MaxHP);
            ai.name = ai.m_szName = m_MultiOpponents[i].RoleName;
            ai.GetComponent<Health>().OnDie += OnFighterDie;
            RankOpponents.Add(ai.gameObject);
        }
    }

    private void OnFighterDie(Health health)
    {
        LeavePK();
    }

    private void OnGameEventHandler(GameEventArgs args)
    {
        switch (args.Type)
        {
            case GameETypes.Arena_RankList:
                if (onOpenRankListUI != null)
                    onOpenRankListUI();
                break;
            case GameETypes.Arena_Gift:
                ShaLou(false);
                if (onRefreshRankFrame != null)
                    onRefreshRankFrame();
                break;
            case GameETypes.Arena_OpponentsInfo:
                // The opponents are known: the fight opens in its scene with the pre-fight screen.
                applying = false;
                ShaLou(false);
                EnterPKScene();
                CommonUIManager.Instance.ShowUI(ID_FRAME.ID_FIGHT_ATTR_ADD_FRAME);
                break;
            case GameETypes.Arena_LeavePK:
                CopyManager.MyCopyManager.BackToCity();
                break;
        }
    }
}
