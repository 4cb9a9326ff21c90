/*
 * Runs the challenge screen. Showing it resets the selected tab, asks CopyManager for challenge
 * info and hides the object until the onRefreshChallengeInfo callback shows it again with the tabs
 * filled in. OnPage loads one mode's title, level, rank, records, skip target and icon into the
 * labels and stores the mode in index. Every skip, start, list and reward action reads index. A
 * skip tip panel opens over the screen and switches the back-key flag so Escape closes only the
 * tip. The exchange button loads one store's goods grouped by page and opens the package and store
 * frames.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChallengeFrame : IFrame
{
    public UIEventListener btn_Skip;
    public UILocalize loc_TodayRecord;
    public UILocalize loc_HistoryRecord;
    public UILocalize loc_CurTitle;
    public UILocalize loc_CurLV;
    public UIEventListener btn_Ruler;
    public UIEventListener btn_Exchange;
    public UIEventListener btn_DoubleAward;
    public UILabel lb_MyRank;
    public UIEventListener btn_List;
    public UILocalize toNum;
    public UILocalize loc_Jump;
    public UIEventListener btn_Start;
    public GameObject go_Choice;
    public UICheckbox checkJump;
    public UIEventListener btn_Close;
    public UILabel lb_Courange;
    private int npcId;
    public UIEventListener[] btn_Menus;
    public UISprite[] sp_RedSprites;
    public UISprite icon;
    public UILocalize loc_Tip;
    public UIGrid grid;
    public GameObject go_SkipTip;
    public UILocalize loc_SkipNum;
    public UILocalize loc_Reward;
    public UIEventListener btn_SkipDouble;
    public UIEventListener btn_OK;
    public UIEventListener btn_Cancel;
    public UILocalize loc_SkipDouble;
    /// <summary>
    /// The selected challenge mode. It is -1 after OnActive until OnPage or RefreshChallengeInfo
    /// sets it.
    /// </summary>
    int index = -1;
    /// <summary>
    /// Store goods keyed by page id. LoadSellItem fills it and OnStoreOpenCallBack reads it.
    /// </summary>
    private Dictionary<int, List<SellItem>> SellList = new Dictionary<int, List<SellItem>>();
    /// <summary>
    /// The tab that was last clicked. It is restored when no current challenge forces a tab.
    /// </summary>
    private int choosedTab;
    private bool Repostion;
    public override void OnLoad()
    {
        btn_Menus[0].onClick += (GameObject a) =>
        {
            sp_RedSprites[0].enabled = true;
            choosedTab = 0;
            sp_RedSprites[1].enabled = false;
            sp_RedSprites[2].enabled = false;
            OnPage(0);
        };
        btn_OK.onClick += (GameObject a) =>
        {
            // Each check below shows a floating "ChallengeJumpNoNeed" text and stops. This happens
            // when the mode has no skip target (-1) or the current turn has already reached that
            // target.
            if(index != -1)
            {
                if(CopyManager.MyCopyManager.MyChallengeJump[index] == -1)
                {
                    return;
                }
                if (CopyManager.MyCopyManager.m_nCurrentTurn >= CopyManager.MyCopyManager.MyChallengeJump[index])
                {
                    object[] paralist = new object[] 
                    {
                        "ChallengeJumpNoNeed", null, true 
                    };
                    Game.Instance.AddNewEvent(GameETypes.UI_ONFONTEFFECT, paralist); 
                    return;
                }
                if(go_SkipTip.activeSelf)
                {
                    go_SkipTip.SetActive(false);
                }
                // The confirm box shows the target turn, and OnSkipOk sends the skip for the
                // selected mode.
                MessageBox.Show("tip", "SkipTip", new string[] { CopyManager.MyCopyManager.MyChallengeJump[index].ToString() }, null, OnSkipOk, null, true);
            }
        };
        btn_Cancel.onClick += (GameObject a) =>
            {
                if(go_SkipTip.activeSelf)
                {
                    go_SkipTip.SetActive(false);
                    // This restores the normal back-key flag that the skip button changed when it
                    // opened the tip.
                    CommonUIManager.Instance.UIBackEventFlag = AndroidBackKeyFlag.CLOSE_UI;
                }
            };
        btn_SkipDouble.onClick += (GameObject a) =>
            {               
                CopyManager.MyCopyManager.ApplyOpenMultiReward();
            };
        btn_Menus[1].onClick += (GameObject a) =>
        {
            sp_RedSprites[0].enabled = false;
            sp_RedSprites[1].enabled = true;
            choosedTab = 1;
            sp_RedSprites[2].enabled = false;
            OnPage(1);
        };
        btn_Menus[2].onClick += (GameObject a) =>
        {
            sp_RedSprites[0].enabled = false;
            sp_RedSprites[1].enabled = false;
            sp_RedSprites[2].enabled = true;
            choosedTab = 2;
            OnPage(2);
        };
        btn_DoubleAward.onClick += (GameObject a) =>
        {
            CopyManager.MyCopyManager.ApplyOpenMultiReward();
        };
        // These subscriptions live on CopyManager and Hero and outlast the frame, so OnDestroy
        // removes them.
        CopyManager.MyCopyManager.onRefreshChallengeInfo += RefreshChallengeInfo;
        btn_Start.onClick += OnStart;
        btn_Close.onClick += (GameObject go) =>
        {
            OnClose();
        };
        btn_List.onClick += (GameObject go) =>
        {
            // The list type is offset from the mode. For example, index 1 opens ListType 4.
            ListManager.MyListManager.ApplyOpenUI((ListType)(3+index));
        };
        // Seeds the courage label once, because the handler only runs on later attribute changes.
        OnAttrUpdate(Hero.E_ATTR_DATA.GEM);
        Hero.onAttrDataChanged += OnAttrUpdate;
        CopyManager.MyCopyManager.onReceiveChallengePlayer += onReceiveChallengePlayer;
        btn_Ruler.onClick += (GameObject go) =>
        {
            CommonUIManager.Instance.ShowUI(ID_FRAME.ID_CHALLENGE_DES_FRAME);
        };
        btn_Exchange.onClick += (GameObject go) =>
        {
            // These handlers set where the UI manager goes back to from the store: Return shows
            // this frame and Close shows the ID_TORTCHHOTCH frame.
            CommonUIManager.Instance.OnReturnHandle = OnReturnHandle;
            CommonUIManager.Instance.OnCloseHandle = OnCloseHandle;
            npcId = 1010;
            
            // Goods are loaded before the store frame opens, so its callback finds SellList
            // filled.
            LoadSellItem();
            CommonUIManager.Instance.ShowUI(ID_FRAME.ID_PACKAGE_FRAME);
            CommonUIManager.Instance.ShowUI(ID_FRAME.ID_STORE_FRAME, OnStoreOpenCallBack);
        };
        btn_Skip.onClick += (GameObject go) =>
        {
            // Runs the same two checks as the OK button, then opens the tip.
            if(CopyManager.MyCopyManager.MyChallengeJump[index] == -1)
            {
                object[] paralist = new object[] 
                {
                    "ChallengeJumpNoNeed", null, true 
                };
                Game.Instance.AddNewEvent(GameETypes.UI_ONFONTEFFECT, paralist); 
                return;
            }
            if (CopyManager.MyCopyManager.m_nCurrentTurn >= CopyManager.MyCopyManager.MyChallengeJump[index])
            {
                object[] paralist = new object[] 
                {
                    "ChallengeJumpNoNeed", null, true 
                };
                Game.Instance.AddNewEvent(GameETypes.UI_ONFONTEFFECT, paralist); 
                return;
            }       
            go_SkipTip.SetActive(true);
            // While the tip is open, Escape in Update closes only the tip instead of the whole UI.
            CommonUIManager.Instance.UIBackEventFlag = AndroidBackKeyFlag.RETURN_UPPER_LEVEL;
            UpdateSkipUI();
        };
        base.OnLoad();
    }
    private void OnClose()
    {
        // Hides every UI frame, not just this one.
        CommonUIManager.Instance.HideAll(false);
    }
    private void OnCloseHandle()
    {
        CommonUIManager.Instance.ShowUI(ID_FRAME.ID_TORTCHHOTCH_FRAME);
    }
    private void OnReturnHandle()
    {
        CommonUIManager.Instance.ShowUI(ID_FRAME.ID_CHALLENGE_FRAME);
    }
    /// <summary>
    /// Fills the skip tip with the target turn and the reward for the selected mode. It must run
    /// after index is set.
    /// </summary>
    private void UpdateSkipUI()
    {
        loc_SkipNum.RepacleText = new string[] { CopyManager.MyCopyManager.MyChallengeJump[index].ToString() };
        loc_SkipNum.Key = "SkipNum";
        loc_Reward.RepacleText = new string[] { "+" + CopyManager.MyCopyManager.GetChallengeReward(index) };
        loc_Reward.Key = "SkipAward";
        loc_SkipDouble.Key = "DoubleAward";
    }
    private void OnSkipOk(object[] arg)
    {
        CopyManager.MyCopyManager.ApplyJumpChallenge(index);
    }
    private void OnStoreOpenCallBack()
    {
        // The store receives only page 0 of the loaded goods.
        StoreFrame Dig = CommonUIManager.Instance.GetFrame(ID_FRAME.ID_STORE_FRAME) as StoreFrame;
        if (Dig != null)
        {
            Dig.UpdateItems(SellList[0],
            StoreFrame.STORE_TYPE.MY_LEVEL, npcId);
        }
    }
    /// <summary>
    /// Rebuilds SellList from every NpcStore entry whose NPCID matches npcId. Entries with CostType
    /// 5 are skipped. The price is the first CostNum. Each page's list is created on first use, or
    /// when a stored list is null.
    /// </summary>
    public void LoadSellItem()
    {
        SellList.Clear();
        foreach (int i in NpcStore.dic.Keys)
        {
            if (NpcStore.dic[i].NPCID == npcId)
            {
                NpcStore store = NpcStore.dic[i];
                SellItem item = new SellItem();
                item.CostType = store.CostType;
                item.ItemCost = store.CostNum[0];
                item.ItemID = store.ItemId;
                if (store.CostType != 5)
                {
                    if (SellList.ContainsKey(store.PageId))
                    {
                        if (SellList[store.PageId] == null)
                        {
                            SellList[store.PageId] = new List<SellItem>();
                        }
                        SellList[store.PageId].Add(item);
                    }
                    else
                    {
                        SellList.Add(store.PageId, new List<SellItem>());
                        SellList[store.PageId].Add(item);
                    }
                }
            }
        }
    }
    private void onReceiveChallengePlayer()
    {
        CommonUIManager.Instance.ShowUI(ID_FRAME.ID_CHALLENG_LIST_FRAME, OnShowChallengeListFrame);
    }
    /// <summary>
    /// Runs after the list frame opens and titles it with the selected mode's name.
    /// </summary>
    private void OnShowChallengeListFrame()
    {
        ChallengeListFrame clf = CommonUIManager.Instance.GetFrame(ID_FRAME.ID_CHALLENG_LIST_FRAME) as ChallengeListFrame;
        clf.loc_Title.Key = CopyManager.MyCopyManager.GetChallengeCopyName(index);
    }
    void OnDestroy()
    {
        CopyManager.MyCopyManager.onRefreshChallengeInfo -= RefreshChallengeInfo;
        Hero.onAttrDataChanged -= OnAttrUpdate;
        CopyManager.MyCopyManager.onReceiveChallengePlayer -= onReceiveChallengePlayer;
    }

    /// <summary>
    /// The attribute type is ignored, and any change refreshes the courage medal count.
    /// </summary>
    void OnAttrUpdate(Hero.E_ATTR_DATA type)
    {
        lb_Courange.text = Hero.MyHero.CourageMedal.ToString();
    }

    void OnStart(GameObject go)
    {
        bool bSkip = false;
        // Starts only when a mode is selected, and never with the skip flag.
        if (index >= 0)
        {
            CopyManager.MyCopyManager.ApplyStartChallenge(index, bSkip);
        }
    }
    void RefreshChallengeInfo()
    {
        // Answers arriving while the frame is inactive are ignored.
        if (!bActive)
            return;
        if (go_SkipTip.activeSelf)
        {
            UpdateSkipUI();
            // This overrides the "DoubleAward" key that UpdateSkipUI just set.
            loc_SkipDouble.Key = "DoubleOpend";
        }
        // Shows the object again after OnActive hid it while waiting for this info.
        gameObject.SetActive(true);
        Repostion = true;
        CopyManager.MyCopyManager.UpdateCopy();
        // With a challenge already in progress, only that mode's tab stays visible and it is
        // selected.
        if (CopyManager.MyCopyManager.m_nCurrentChallenge >= 0)
        {
            index = CopyManager.MyCopyManager.m_nCurrentChallenge;
            btn_Menus[index].gameObject.SetActive(true);
            OnPage(index);
            for (int i = 0; i < 3; i++)
            {
                if (i != index)
                {
                    btn_Menus[i].gameObject.SetActive(false);
                }
            }
            grid.repositionNow = true;
        }
        else
        {
            int num = CopyManager.MyCopyManager.GetChallengeCopyNum();
            // At most three tabs exist, so a count of 4 shows three. For example, a count of 2
            // shows tabs 0 and 1 and hides tab 2.
            if (num == 4)
            {               
                num = 3;
            }
            int i = 0;
            for (; i < num; i++)
            {
                if (null != btn_Menus[i])
                {
                    btn_Menus[i].gameObject.SetActive(true);
                }
            }
            for (int j = i; j < 3; j++)
            {
                if (null != btn_Menus[j])
                {
                    btn_Menus[j].gameObject.SetActive(false);
                }
            }
            grid.repositionNow = true;
            OnPage(choosedTab);
        }
    }
    /// <summary>
    /// Loads mode i into the panel and makes it the selected index. The tab buttons turn off the
    /// other red markers before calling this. The refresh path only turns this one on.
    /// </summary>
    void OnPage(int i)
    {
        if (CopyManager.MyCopyManager.MyChallengeLevel == null)
        {
            // The rank array is created empty on first use. This avoids a null read when no rank
            // data has arrived.
            CopyManager.MyCopyManager.MyChallengeLevel=new int[CopyManager.MyCopyManager.ChallengeNum];
        }
        sp_RedSprites[i].enabled = true;
        index = i;
        loc_CurTitle.Key = CopyManager.MyCopyManager.GetChallengeCopyName(i);
        loc_CurLV.RepacleText = new string[] { CopyManager.MyCopyManager.GetChallengeCopyMinLv(i).ToString()};
        loc_CurLV.Key = "challengLV";
        int myrank = CopyManager.MyCopyManager.MyChallengeLevel[index];
        // A negative rank is shown as ">1000".
        if (myrank < 0)
        {
            lb_MyRank.text = ">1000";
        }
        else
        {
            lb_MyRank.text = myrank.ToString();
        }
        if (CopyManager.MyCopyManager.m_bIsCanJump)
        {
            // The skip target text changes only while skipping is allowed. Otherwise the label
            // keeps its previous text.
            loc_Jump.RepacleText = new string[] { CopyManager.MyCopyManager.MyChallengeJump[index].ToString() };
            loc_Jump.Key = "JumpChallenge";
        }
        toNum.RepacleText = new string[] { CopyManager.MyCopyManager.TodayChallengeLeftTime.ToString() };
        toNum.Key = "challengToday";
        loc_TodayRecord.RepacleText = new string[] { CopyManager.MyCopyManager.MaxToday.ToString() };         
        loc_TodayRecord.Key = "TodayRecord";
        loc_HistoryRecord.RepacleText = new string[] { CopyManager.MyCopyManager.MyChallengeRank[index].ToString() };
        loc_HistoryRecord.Key = "HistoryRecord";
        // The skip button is grayed when the mode has no skip target (-1).
        if (CopyManager.MyCopyManager.MyChallengeJump[index] != -1)        
        {         
            NGUITools.GrayGameObject(btn_Skip.gameObject, false);
        }
        else
        {
            NGUITools.GrayGameObject(btn_Skip.gameObject, true);
        }
        loc_Tip.Key = "ChallengeTip";
        string spName = CopyManager.MyCopyManager.GetChallengeCopyPic(index);
        // The icon atlas loads asynchronously and only when the sprite changes. OnIconLoaded
        // assigns the atlas before the name so the sprite is looked up in the right atlas.
        if (icon.spriteName != spName)
        {
            GameConfig.Instance.IconSet.FindAtlasBySpriteName(spName, OnIconLoaded);
        }
        // The double-reward button is grayed once multi reward is open.
        if (CopyManager.MyCopyManager.IsOpenMultiRward)
        {
            NGUITools.GrayGameObject(btn_DoubleAward.gameObject, true);
        }
        else
        {
            NGUITools.GrayGameObject(btn_DoubleAward.gameObject, false);
        }
    }
    void OnIconLoaded(UIAtlas atlas, string spName)
    {
        icon.atlas = atlas;
        icon.spriteName = spName;
    }
    private void Update()
    {
        if (Repostion)
        {
            Repostion = false; 
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The back flag picks the action: CLOSE_UI closes all frames, and RETURN_UPPER_LEVEL
            // closes only an open skip tip and then restores CLOSE_UI.
            if (CommonUIManager.Instance.UIBackEventFlag == AndroidBackKeyFlag.CLOSE_UI)
            {
                OnClose();
            }
            else if (CommonUIManager.Instance.UIBackEventFlag == AndroidBackKeyFlag.RETURN_UPPER_LEVEL)
            {
                if (go_SkipTip.activeSelf)
                {
                    go_SkipTip.SetActive(false);
                    CommonUIManager.Instance.UIBackEventFlag = AndroidBackKeyFlag.CLOSE_UI;
                }
            }
        }   
    }
    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        if (active)
        {
            index = -1;
            CopyManager.MyCopyManager.ApplyMyChallengeInfo();    
            // The object stays hidden until RefreshChallengeInfo runs, so stale data is never
            // shown.
            gameObject.SetActive(false);   
            go_SkipTip.SetActive(false);
        }
    }
}
