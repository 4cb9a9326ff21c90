/*
 * Shows the world boss entry screen: the player's last rank, whether the reward can be claimed,
 * and buttons that open the rankings, claim the reward or enter the boss room through
 * WorldBossManager. UpdateUI runs on activation, which also asks for the last rank and reward
 * state, and whenever the manager raises onRefreshOutUI (as their reply comes). The subscription
 * is made in OnLoad and removed in OnDestroy.
 */
using UnityEngine;

public class WorldBossDescFrame : IFrame
{
    public UIEventListener btn_Rank;
    public UIEventListener btn_Challenge;
    public UIEventListener btn_ObtainGift;
    public UIEventListener btn_Close;
    public UILocalize loc_LastRank;
    public UICheckbox cb_NetOptimize;
    public GameObject obtainGiftObj;
    public UILocalize locObtainGift;

    public override void OnLoad()
    {
        btn_Close.onClick += delegate(GameObject go)
        {
            OnClose();
        };

        btn_Rank.onClick += ShowRank;
        btn_ObtainGift.onClick += ObtainGift;
        btn_Challenge.onClick += StartChallenge;

        // Subscribes so the manager can refresh this screen; OnDestroy removes it.
        WorldBossManager.MyWorldBossManager.onRefreshOutUI += UpdateUI;
    }

    protected override void Update()
    {
        base.Update();

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (CommonUIManager.Instance.UIBackEventFlag == AndroidBackKeyFlag.CLOSE_UI)
            {
                OnClose();
            }
        }
    }

    private void OnClose()
    {
        UTools.__LogInfo("close execute...");
        // Hides every frame through CommonUIManager, not only this one.
        CommonUIManager.Instance.HideAll();
    }

    protected override void OnActive(bool active)
    {
        base.OnActive(active);

        if (active)
        {
            WorldBossManager.MyWorldBossManager.ApplyOpenUI();
            UpdateUI();
        }
    }

    private void UpdateUI()
    {
        // A last rank of -1 is shown as the localized "none" text.
        if (WorldBossManager.MyWorldBossManager.m_nMyLastRank == -1)
        {
            // The replacement text is assigned before Key is set to "LastRank".
            loc_LastRank.RepacleText = new string[] { Localization.instance.Get("none")};
        }
        else
        {
            loc_LastRank.RepacleText = new string[] { WorldBossManager.MyWorldBossManager.m_nMyLastRank.ToString() };
        }

        loc_LastRank.Key = "LastRank";

        // Only grays obtainGiftObj; the claim button still calls ApplyGetMyWorldBossAward when
        // clicked.
        if (!WorldBossManager.MyWorldBossManager.m_bIsCanGetReward)
        {
            NGUITools.GrayGameObject(obtainGiftObj, true);
        }
        else
        {
            NGUITools.GrayGameObject(obtainGiftObj, false);
        }
    }

    private void ShowRank(GameObject go)
    {
        ListManager.MyListManager.ApplyOpenUI(ListType.List_WorldBoss);
    }

    private void ObtainGift(GameObject go)
    {
        WorldBossManager.MyWorldBossManager.ApplyGetMyWorldBossAward();
    }

    private void StartChallenge(GameObject go)
    {
        WorldBossManager.MyWorldBossManager.ApplyEnterBossRoom();
    }

    private void OptimizeNet()
    {
        if (null != cb_NetOptimize)
        {
            // A checked box hides other players by setting m_bShowOtherPlayer to false.
            if (cb_NetOptimize.isChecked)
            {
                WorldBossManager.MyWorldBossManager.m_bShowOtherPlayer = false;
            }
            else
            {
                WorldBossManager.MyWorldBossManager.m_bShowOtherPlayer = true;
            }
        }
    }

    private void OnDestroy()
    {
        WorldBossManager.MyWorldBossManager.onRefreshOutUI -= UpdateUI;
    }
}
