/*
 * Drives the main heads-up screen. It copies the hero's name, portrait, level, health, combined
 * energy, currencies, VIP rank and fight power into labels and sliders. It shows or hides feature
 * buttons by hero level and by the state of the gift, exchange, gamble and pay managers. OnLoad
 * and Start subscribe handlers to hero and manager events, and OnDestroy removes them; most of
 * those events lead to UpdateBtn, which sets a flag so the next FixedUpdate repositions the button
 * table. FixedUpdate also polls mail, VIP gifts and multi-player state on every physics step. The
 * side menu, task panel and server-time label are slide-in panels whose shown state lives in bool
 * fields and drives position and rotation tweens.
 */
using UnityEngine;
using System;
using GamePfls;

public class MainFrame : IFrame
{
    /// <summary>
    /// Set in Awake to the instance being created, so other code can reach the live frame.
    /// </summary>
    public static MainFrame	MyFrame = null;
	public UILabel	lb_lv = null;
	public UISprite icon = null;
	public UILabel lb_Name = null;
	public UISlider2 sd2HP = null;
	public UISlider2 sd2MP = null;
	public UILabel lb_Dimand = null;
	public UILabel lb_God = null;
	public UILabel lb_VIP = null;
	public UILabel LB_fp = null;
    public UIEventListener btn_MutiPlayerFuben = null;


    public UILocalize loc_MutiPlayer = null;       //Localize Button For MultiPlayer  

    public TargetInfor target = null;

	public UIEventListener btn_ScailTask = null;

	/// <summary>
	/// Whether the task panel is slid in; OnScaleTask flips it, ShowTask and OnEnterScene force it,
	/// and UpdateTaskShow applies it.
	/// </summary>
	private bool m_ShowTask = true;
	public UIEventListener btn_scailMenu = null;
	public GameObject Go_Task = null;

	public UIEventListener btn_ShowTime = null;
	public GameObject Go_Time = null;
	public UILabel mShowTime = null;
	public static DateTime timeServer;

	public GameObject go_infor = null;
	/// <summary>
	/// Level-gated buttons: UpdateBtn keeps each btn active only while the hero's level is at least
	/// its level.
	/// </summary>
	public OpenBtn[] m_OpenBtn = null;

	public UIGridInverse btn_table = null;
	public UIEventListener btn_Tournar = null;
	public UIEventListener btn_ObtainPhyisc = null;
	public UIEventListener btn_GetGem = null;
	public UIEventListener btn_Award = null;
	public GameObject go_SkillFx = null;
	public UISprite sprite_MessageNum = null;
	public UILabel lb_MessageNum = null;
	public GameObject go_MessageFx = null;
	public GameObject go_Message = null;
    public UIEventListener btn_RobTreasure = null;
    public UIEventListener btn_Message = null;
	public UISprite sprite_VipNum = null;
	public UILabel lb_VipNum = null;
	public UIEventListener btn_BuyPhysics = null;
	public GameObject btn_RechargeGift = null;
	public chatInforScript chatScript = null;
	public UIGridInverse gridMenu = null;
	public UIGridInverse gridUp = null;
	public UIEventListener btn_MenuScale = null;
	public UILabel lb_ServiceActionNum = null;
	public UISprite sp_ServiceActionNum = null;
	public UISprite sp_Wing = null;
	public GameObject go_PowerFulEffect = null;

    public GameObject btn_day13 = null;
    public GameObject[] go_Fxs = null;
	public GameObject go_ActionDoneBk = null;
	public GameObject go_ActionDoingBk = null;
	public UILabel lb_ActionDoingNum = null;
	public UISprite sp_RedAction = null;
	public UISprite sp_GreenAction = null;
	public UIEventListener btn_Action = null;

	public UIEventListener btn_day12 = null;
    public GameObject spr_GuildSub = null;

	public UISprite sp_StoreSub = null;
	public GameObject go_StoreFx = null;

	public UIEventListener btn_monthcards = null;
    public GameObject tx_Gold = null;

    public UIEventListener btn_Share = null;
    public UIEventListener btn_FeedBack = null;

    public GameObject btn_FaceBookFriendInvite = null;
	public UIEventListener btn_GoogleAchievement = null;

	/// <summary>
	/// Wanted menu state; UpdateMenuShow compares it with the chat panel's active flag, so a
	/// visible chat panel means the menu is closed.
	/// </summary>
	private bool m_ShowMenu = false;
	/// <summary>
	/// Open-menu start offsets, captured in OnLoad before HideMenu collapses the grids; opening
	/// tweens from these to zero and closing tweens back to them.
	/// </summary>
	private Vector3 MenuPos;
	private Vector3 upPos;
	public UIEventListener btn_DimandMachine = null;
	/// <summary>
	/// Set by UpdateBtn so the button table is repositioned once, on the next FixedUpdate, rather
	/// than inside each UpdateBtn call.
	/// </summary>
	private bool repositionBtn = false;
	public UIEventListener btn_HaoLi = null;
	private bool mAddAttr = false;
	/// <summary>
	/// Duration in seconds of the menu open and close tweens; MenuRoataion is the z angle in
	/// degrees the menu button turns to while open.
	/// </summary>
	public float MenuTime = 0.2f;
	public float MenuRoataion = 90f;

	public MainFrame()
	{
	}

	void Awake()
	{
		// Registers the instance, asks the server for its time, and starts with the time label
		// out; UpDateServerTime then schedules it to slide away after 6 seconds.
		MainFrame.MyFrame = this;
		NetLogic.Instance.Getservertime(2);
		showTimeLable = true;
		UpDateServerTime();
	}

	/// <summary>
	/// Runs on every FixedUpdate; the key is written only when it differs, so the localized text is
	/// not reassigned on each step. Outside the city the key is left unchanged.
	/// </summary>
	void UpdateMuti()
	{
		if (Hero.MyHero.InCity)
		{
			// Applying for a multi-player copy shows the applying text, unless the application is
			// for the demon square.
			if (CopyManager.MyCopyManager.m_bIsApplying && !CopyManager.MyCopyManager.m_bIsApplyingDemonSquare)
			{
                if (loc_MutiPlayer.key != "btn_MutiPLFubenApplying")
                {
                    loc_MutiPlayer.Key = "btn_MutiPLFubenApplying";
                }
			}
			else
			{
                if (loc_MutiPlayer.key != "btn_MutiPlFuben")
                {
                    loc_MutiPlayer.Key = "btn_MutiPlFuben";
                }
			}
		}
	}

	void OnUIActive(ID_FRAME id)
	{
		if ( id == ID_FRAME.ID_REALLY_CITY_MAIN_FRAME )
		{

		}
	}

	protected override void Start()
	{
		base.Start();
		// Fills every label once with current data; any type other than MISSION also refreshes
		// fight power.
		OnAttrDataChanged(Hero.E_ATTR_DATA.HP);
		NetLogic.Instance.ChangeMapOk(CopyManager.MyCopyManager.m_nCurrentCopyID);
        // Forces a full garbage collection immediately and then every 600 seconds.
        InvokeRepeating("Collect", 0f, 600f);

        btn_day12.onClick +=new UIEventListener.VoidDelegate(OnClickBtnDay12);
		btn_Action.onClick += (GameObject go) =>
		{
			BranchMissionManager.MyManager.ApplyOpenBranchMissionUI();
		};
        if (null != btn_Share)
        {
            btn_Share.onClick += new UIEventListener.VoidDelegate(OnClickBtnShare);
        }
        if (null != btn_FeedBack)
        {
            btn_FeedBack.onClick += new UIEventListener.VoidDelegate(OnClickBtnFeedBack);
        }
		BranchMissionManager.MyManager.onCompleteBranceMission += UpdateFx;
		BranchMissionManager.MyManager.onOpenBranchMissionUI += OnOpenActionFrame;

		GuildManager.Instance.onRefreshGuildBtnSub += ShowGuildSub;
		ExchangeManager.MyExchangeManager.onFirstExchange += UpdateExchageFx;

		btn_ShowTime.onClick += ShowTime;
		UpdateFx();
        btn_Award.gameObject.SetActive(false);

		// Reports the level achievements before opening the achievement list; the cast assumes
		// Play Games is the active social platform and throws InvalidCastException otherwise.
		btn_GoogleAchievement.onClick += delegate(GameObject go)
		{
            //登录成功之后可以直接全部解锁
            UnLockGoogleAchievement(Hero.MyHero.Level);
            ((GooglePlayGames.PlayGamesPlatform)Social.Active).ShowAchievementsUI();//显示GG Play的成就列表

		};
        // Feedback and invite buttons are hidden once Start finishes, whatever state the scene
        // gave them.
        btn_FeedBack.gameObject.SetActive(false);
        btn_FaceBookFriendInvite.SetActive(false);
	}

	/// <summary>
	/// 解锁基本的GooglePlay成就
	/// </summary>
	/// <param name="level">Level.主角的等级信息</param>
	private void UnLockGoogleAchievement(int level)
	{
		// Below level 5 nothing is reported. Levels 5 to 9 report only the level 5 entry. From
		// level 10 it reports the level 5 entry plus each multiple of ten up to 70 that the hero
		// has reached, stopping at the first one not reached: level 34 gives 5, 10, 20 and 30, and
		// level 80 gives 5 and 10 through 70.
		if (level < 5)
		{
			return;
		}
		if (level >= 10)
		{
			print(LoginInfo.Instance.Get("achievement_level_" + 5));
			UnLockGoogleAchievementId(LoginInfo.Instance.Get("achievement_level_" + 5));
			for (int i = 10; i <= 70; i += 10)
			{
				if (level >= i)
				{
					print(LoginInfo.Instance.Get("achievement_level_" + i));
					UnLockGoogleAchievementId(LoginInfo.Instance.Get("achievement_level_" + i));
				}
				else
				{
					break;
				}
			}
		}
		else
		{
			print(LoginInfo.Instance.Get("achievement_level_" + 5));
			UnLockGoogleAchievementId(LoginInfo.Instance.Get("achievement_level_" + 5));
		}
	}

	/// <summary>
	/// 解锁GooglePlay成就
	/// </summary>
	/// <param name="achievementID">Achievement I.成就Id</param>
	private void UnLockGoogleAchievementId(string achievementID)
	{
		// Reports 100 percent progress, which completes the achievement; the callback ignores the
		// result, so each press sends the reports again.
		Social.ReportProgress(achievementID, 100.0, delegate(bool success)
		{

		});
	}

	void OnClickBtnFeedBack(GameObject go)
	{
	}

	void OnClickBtnShare(GameObject go)
	{

		int nRecordEd = 0; //记录是否录制视频
		// A stored 0, or no stored value at all, means no recording exists, so a floating hint is
		// shown instead of sharing.
		nRecordEd = PlayerPrefs.GetInt("Recoreded", 0);

		if (nRecordEd == 0)
		{
			UIFontEffectManager.AddFontEffect("NoPKRecored", null, true, 3f, 0.2f, 0f, 0.3f, 0f, false, false, 0, 20f, 20f);
		}
		else
		{
			SKBonjour.ShareVideo();
		}
	}

	void OnClickBtnFacebook(GameObject go)
	{
	}

	public void SetStoreSub(bool bIsShow)
	{
	}

	void OnOpenActionFrame()
	{
		CommonUIManager.Instance.ShowUI(ID_FRAME.ID_ACTION_FRAME, null, false);
	}

	void UpdateFx()
	{
		// Picks one of three states from the branch mission manager. Completed missions turn on
		// the effect in go_Fxs[0] and the red marker; missions in progress, or none, turn that
		// effect off and show the green marker. Only the in-progress state shows its background
		// and the count label with the count; the others hide them. go_Fxs must hold at least one
		// element, because index 0 is read without a length check.
		if (BranchMissionManager.MyManager.m_nCompletedMission > 0)
		{
			if (null != go_Fxs[0])
			{
				go_Fxs[0].SetActive(true);
			}
			if (null != go_ActionDoneBk)
			{
				go_ActionDoneBk.SetActive(false);
			}
			if (null != go_ActionDoingBk)
			{
				go_ActionDoingBk.SetActive(false);
			}
			if (null != lb_ActionDoingNum)
			{
				lb_ActionDoingNum.gameObject.SetActive(false);
			}

			if (null != sp_RedAction)
				sp_RedAction.enabled = true;
			if (null != sp_GreenAction)
				sp_GreenAction.enabled = false;

		}
		else if (BranchMissionManager.MyManager.m_nDoingMission > 0)
		{
			if (null != go_Fxs[0])
			{
				go_Fxs[0].SetActive(false);
			}
			if (null != go_ActionDoneBk)
			{
				go_ActionDoneBk.SetActive(false);
			}
			if (null != go_ActionDoingBk)
			{
				go_ActionDoingBk.SetActive(true);
			}
			if (null != lb_ActionDoingNum)
			{
				lb_ActionDoingNum.gameObject.SetActive(true);
			}

			if (null != lb_ActionDoingNum)
			{
				lb_ActionDoingNum.text = BranchMissionManager.MyManager.m_nDoingMission.ToString();
			}

			if (null != sp_RedAction)
				sp_RedAction.enabled = false;
			if (null != sp_GreenAction)
				sp_GreenAction.enabled = true;

		}
		else
		{
			if (null != go_Fxs[0])
			{
				go_Fxs[0].SetActive(false);
			}
			if (null != go_ActionDoneBk)
			{
				go_ActionDoneBk.SetActive(false);
			}
			if (null != go_ActionDoingBk)
			{
				go_ActionDoingBk.SetActive(false);
			}
			if (null != lb_ActionDoingNum)
			{
				lb_ActionDoingNum.gameObject.SetActive(false);
			}

			if (null != sp_RedAction)
				sp_RedAction.enabled = false;
			if (null != sp_GreenAction)
				sp_GreenAction.enabled = true;

		}
	}

	void OnClickBtnDay12(GameObject go)
	{
		// Does nothing while the network check fails.
		if (Game.Instance.NetWorkOk())
		{
			NetLogic.Instance.OpenJiangLiUI();
		}
	}

	void Collect()
	{
		System.GC.Collect();
	}

	void OnShowMessageFx()
	{
		if ((null != go_MessageFx) && (!go_MessageFx.activeSelf))
		{
			go_MessageFx.SetActive(true);
		}
	}

	void OnShowDimandStore()
	{
		CommonUIManager.Instance.ShowUI(ID_FRAME.ID_DIMAND_STORE_FRAME, null, false);
		CommonUIManager.Instance.ShowUI(ID_FRAME.ID_PACKAGE_FRAME, null, false);
	}

	void OnShowDemonSquare()
	{
		CommonUIManager.Instance.ShowUI(ID_FRAME.ID_FUBEN_FRAME, OnDemonSquareCallBack, false);
	}

	void OnShowItemFuwen()
	{
		CommonUIManager.Instance.ShowUI(ID_FRAME.ID_REFRESH_EQ_FRAME, null, false);
		CommonUIManager.Instance.ShowUI(ID_FRAME.ID_REFRESH_AVATAR_FRAME, null, false);
		CommonUIManager.Instance.Recheck = 13;
	}

	void OnDemonSquareCallBack()
	{
		// When not applying for the demon square, the copy frame is switched to demon-square mode
		// once it is shown.
		if (!CopyManager.MyCopyManager.m_bIsApplyingDemonSquare)
		{
			FubenFrame fubenFrame = CommonUIManager.Instance.GetFrame(ID_FRAME.ID_FUBEN_FRAME) as FubenFrame;
			if (null != fubenFrame)
			{
				fubenFrame.SetType(FubenFrameType.DEMON_SQUARE);
			}
		}
		else
		{
			// The leader of the multi-player game creates it and everyone else joins; each
			// callback is optional and is skipped when null.
			if (CopyManager.MyCopyManager.m_nMultiGameLeaderID == Hero.MyHero.myRoleData.RoleID)
			{
				if (null != CopyManager.MyCopyManager.onCreateMultiGame)
				{
					CopyManager.MyCopyManager.onCreateMultiGame();
				}
			}
			else
			{
				if (null != CopyManager.MyCopyManager.onJoinMultiGame)
				{
					CopyManager.MyCopyManager.onJoinMultiGame();
				}
			}
		}
	}

	void OnDestroy()
	{
		// Removes the handlers added in OnLoad and Start; static events such as those on Hero and
		// GlobalTools.onHideUIAll would otherwise keep the destroyed frame reachable and keep
		// calling into it.
		btn_MutiPlayerFuben.onClick -= ApplyMultiInfo;
		Hero.OnStartMove -= OnStartMove;
		btn_scailMenu.onClick -= OnScaleMenu;
        btn_ScailTask.onClick -= OnScaleTask;
        GameSceneManager.onEnterScene -= OnEnterScene;
		ExchangeManager.MyExchangeManager.onGetLoginGift -= UpdateBtn;
		Hero.onGotNewSkill -= onGotNewSkill;
		SkillManager.MySkill.OnOpenSkillUI -= OnOpenSkillUI;
		WingManager.MyWingManager.onOpenUI -= OnOpenWingUI;
		ActivityManager.MyActivityManager.onOpenUI -= OnOpenActivityUI;
		GlobalTools.Instance.onShowUI -= OnUIActive;
		Hero.onAttrDataChanged -= OnAttrDataChanged;
        Hero.onMissionChanged -= UpdateBtn;
		GiftManager.MyGiftManager.onCanGetGPReturn -= onCanGetGPReturn;
		PayGiftManager.MyPayGiftManager.onUpdateFirstPayState -= UpdateBtn;
        GlobalTools.onHideUIAll -= UpdateBtn;
		GlobalTools.Instance.onShowUI -= OnShowUI;
        ExchangeManager.MyExchangeManager.onTreasureOpenOrNot -= UpdateBtn;
		GiftManager.MyGiftManager.OnRefreshGemGift -= UpdateBtn;
		GambleManager.MyGambleManager.onEnable -= UpdateBtn;
		ActivityManager.MyActivityManager.onRefreshUI -= OnRefreshServiceAction;
		PeeragesManager.MyPeeragesManager.OnRefresh -= UpdateBtn;
		PayGiftManager.MyPayGiftManager.onUpdatePayGift -= UpdateBtn;
		GuildManager.Instance.onRefreshGuildBtnSub -= ShowGuildSub;
		ExchangeManager.MyExchangeManager.onFirstExchange -= UpdateExchageFx;
		btn_ShowTime.onClick -= ShowTime;
	}

	void OnRefreshServiceAction(int id)
	{
		// Same badge logic as the start of UpdateBtn: the count is shown only when it is positive,
		// and the event's id argument is not used.
		int nServiceNum = ActivityManager.MyActivityManager.GiftNum;
		if (nServiceNum > 0)
		{
			lb_ServiceActionNum.text = nServiceNum.ToString();
			sp_ServiceActionNum.enabled = true;
			lb_ServiceActionNum.enabled = true;
		}
		else
		{
			sp_ServiceActionNum.enabled = false;
			lb_ServiceActionNum.enabled = false;
		}
	}

	void OnShowUI(ID_FRAME id)
	{
		UpdateBtn();
	}

	void onGotNewSkill()
	{
		// Restarts the new-skill effect; OnShowSkill and OnEnterScene turn it off again.
		NGUITools.ResetGameObject(go_SkillFx);
	}

	void OnHintFinish(object param)
	{
		UIHintManager.RemoeKey("5&Menu&Click");

		UIHintManager.RemoeKey("0&Role&Click");
        UIHintManager.RemoeKey("0&FirstEquip&Click");
        UIHintManager.RemoeKey("0&RoleEqup&Click");
	}

    void OnAtlasLoaded(UIAtlas atlas, string spriteName)
	{
		// Runs once the atlas holding the portrait is found; the sprite name is assigned after the
		// atlas swap, using the hero's current icon.
		icon.atlas = atlas;
		icon.spriteName = Hero.MyHero.IconName;
	}

	public void OnAttrDataChanged(Hero.E_ATTR_DATA type)
	{
		// Without role data nothing is written, including button visibility.
		if (null == Hero.MyHero.myRoleData)
		{
			return;
		}

		if (this.lb_Name.text != Hero.MyHero.Name)
		{
			this.lb_Name.text = Hero.MyHero.Name;
		}

		// The name is set first and the atlas is looked up afterwards, because the portrait may
		// live in another atlas, which FindAtlasBySpriteName delivers through OnAtlasLoaded.
		if (this.icon.spriteName != Hero.MyHero.IconName)
		{
			this.icon.spriteName = Hero.MyHero.IconName;
			GameConfig.Instance.IconSet.FindAtlasBySpriteName(Hero.MyHero.IconName, OnAtlasLoaded);
		}

		this.lb_lv.text = Hero.MyHero.Level.ToString();

		this.sd2HP.Set(Hero.MyHero.HP, Hero.MyHero.MaxHP);
		// The energy bar shows game points 1 and 2 combined against the sum of both maxima; for
		// example 30 + 20 out of 100 + 50 fills to 50 of 150.
		this.sd2MP.Set(Hero.MyHero.AttrData.GetHeroGamePoint(1) + Hero.MyHero.AttrData.GetHeroGamePoint(2), Hero.MyHero.MaxGamePoint01 + Hero.MyHero.MaxGamePoint02);

		string dimand = string.Empty;
		// Values above ten million are shown in thousands with a K suffix, so 20000000 becomes
		// 20000K, while exactly ten million is still shown in full. The labels are reassigned only
		// when the text changes.
		if (Hero.MyHero.Gem > 10000000)
		{
			dimand = ((Hero.MyHero.Gem / 1000).ToString() + "K");
		}
		else
		{
			dimand = Hero.MyHero.Gem.ToString();
		}

		if (lb_Dimand.text != dimand)
		{
			lb_Dimand.text = dimand;
		}

		string god = string.Empty;
		if (Hero.MyHero.Gold > 10000000)
		{
			god = ((Hero.MyHero.Gold / 1000).ToString() + "K");
		}
		else
		{
			god = Hero.MyHero.Gold.ToString();
		}

		if (lb_God.text != god)
		{
			lb_God.text = god;
		}

		// The VIP label is clickable only with a VIP level above zero; level 13 shows GM instead
		// of VIP.13.
		if (Hero.MyHero.myRoleData.mVIPLevel > 0)
		{
			BoxCollider2D collider2D = lb_VIP.gameObject.GetComponent<BoxCollider2D>();
			collider2D.enabled = true;
			if (Hero.MyHero.myRoleData.mVIPLevel == 13)
			{
				lb_VIP.text = "GM";
			}
			else
			{
				lb_VIP.text = "VIP." + Hero.MyHero.myRoleData.mVIPLevel.ToString();
			}
		}
		else
		{
			BoxCollider2D collider2D = lb_VIP.gameObject.GetComponent<BoxCollider2D>();
			collider2D.enabled = false;
			lb_VIP.text = string.Empty;
		}

		if (type != Hero.E_ATTR_DATA.MISSION)
		{
			LB_fp.text = Hero.MyHero.mFightPower.ToString();
		}
		// Button visibility is left alone while Game.Instance.IsGuider is set.
		if (!Game.Instance.IsGuider)
		{
			UpdateBtn();
		}
    }

    void OnScaleMenu (GameObject go)
	{
		// The toggle is refused while the hero's role menu is disabled, and m_ShowMenu stays
		// unchanged.
		if (!Hero.MyHero.EnableRoleMenu())
		{
			return;
		}

		m_ShowMenu = !m_ShowMenu;

		UpdateMenuShow();
	}

	void OnShowRoleCallBack()
	{
		// Switches the role frame to detail mode, refreshes package hints if the package frame
		// exists, and asks the server for wing fashion data. roleFrame is used without a null
		// check, so the role frame must be present when this runs.
		RoleFrame roleFrame = CommonUIManager.Instance.GetFrame(ID_FRAME.ID_ROLE_FRAME) as RoleFrame;
		roleFrame.btn_Package.gameObject.SetActive(false);
		roleFrame.btn_Detail.gameObject.SetActive(true);

		IFrame mParentFrame = CommonUIManager.Instance.GetFrame(ID_FRAME.ID_PACKAGE_FRAME);
		if (null != mParentFrame)
		{
			PackageFrame packFrame = mParentFrame as PackageFrame;
			packFrame.RefreshHint();
		}
		NetLogic.Instance.GetWingFashionInfo();
	}

    void OnShowRole()
    {
        CommonUIManager.Instance.ShowUI(ID_FRAME.ID_ROLE_FRAME, OnShowRoleCallBack, false);
        CommonUIManager.Instance.ShowUI(ID_FRAME.ID_PACKAGE_FRAME, null, false);
		CommonUIManager.Instance.Recheck = 0;
    }

	void OnShowGuild()
	{
        // A guildID of -1 means no guild: members load their own guild, and others get the guild
        // list starting at 0. In both cases onShaLou(true) is raised first if anything listens.
        if (Hero.MyHero.RoleLoginData.guildID != -1)
        { 
            //是骑士团成员，则打开本骑士团
            if (null != GlobalTools.Instance.onShaLou)
            {
                GlobalTools.Instance.onShaLou(true);
            }
            GuildManager.Instance.GetGuildInfo(Hero.MyHero.RoleLoginData.guildID);
        }
        else
        { 
            //打开骑士团列表界面
			if (null != GlobalTools.Instance.onShaLou)
			{
				GlobalTools.Instance.onShaLou(true);
			}
			GuildManager.Instance.GetGuildList(0);
        }
	}

	public void ApplyGuidList()
	{
		OnShowGuild();
	}

	void ShowGuildSub(bool m_IsShow)
	{
	}

	void OnShowFashionArmoire()
	{
		CommonUIManager.Instance.ShowUI(ID_FRAME.ID_FASHION_AVATAR_FRAME, null, false);
		CommonUIManager.Instance.ShowUI(ID_FRAME.ID_FASHION_ARMOIRE_FRAME, null, false);
		CommonUIManager.Instance.Recheck = 25;
	}

	void OnShowPet()
	{
		PetManager.MyPetManager.ApplyOpenPetUI();
	}

	void OnShowWingFrame()
	{
		if (WingManager.MyWingManager.m_bIsOpen)
		{
			WingManager.MyWingManager.ApplyOpenWingUI();
		}
		else//未解除
		{
			// When wings are locked, the opening level is read from the scene definitions and
			// passed as the only parameter of the floating OpenWingDes text.
			int needLv = (int)SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_WingOpenLv, 0);

			string[] parameters = new string[1];
			parameters[0] = needLv.ToString();
			UIFontEffectManager.AddFontEffect("OpenWingDes", parameters, true, 3f, 0.2f, 0f, 0.3f, 0f, false, false, 0, 20f, 20f);
		}
	}

	void OnShowSkill()
	{
		// Opening skills clears the new-skill effect and tells the server this guide UI was
		// opened.
		if (go_SkillFx.activeSelf)
		{
			go_SkillFx.SetActive(false);
		}
        SkillManager.MySkill.ApplyOpenSkillUI();
		NetLogic.Instance.GetIfGuidUIOpened(GuidUIType.Skills);
	}

	// The replies to the skill and wing requests above open their screens.
	void OnOpenSkillUI()
	{
		CommonUIManager.Instance.ShowUI(ID_FRAME.ID_SKILL_BASE_FRAME);
	}

	void OnOpenWingUI()
	{
		CommonUIManager.Instance.ShowUI(ID_FRAME.ID_WING_FRAME);
	}

	void OnOpenActivityUI()
	{
		CommonUIManager.Instance.ShowUI(ID_FRAME.ID_NEW_ACTIVITY_CENTER_FRAME);
	}

	void OnActivateCatchSoulCallBack()
	{
		SoulStoneBagFrame soulStoneBagFrame = CommonUIManager.Instance.GetFrame(ID_FRAME.ID_SOUL_STONE_BAG_FRAME) as SoulStoneBagFrame;
		if(null != soulStoneBagFrame)
		{
			// Puts the soul stone bag into catch mode: the exchange button is hidden and the
			// one-key catch button is shown.
			soulStoneBagFrame.btn_ExchangeSoulStone.gameObject.SetActive(false);
			soulStoneBagFrame.btn_KeyCatchSoul.gameObject.SetActive(true);
		}
	}

	void OnActivateCatchSoul()
	{
		CommonUIManager.Instance.Recheck = 2;
		CommonUIManager.Instance.ShowUI(ID_FRAME.ID_CATCH_SOUL_FRAME, null, false);
		CommonUIManager.Instance.ShowUI(ID_FRAME.ID_SOUL_STONE_BAG_FRAME, OnActivateCatchSoulCallBack, false);
	}

	void OnShowSoulCallBack()
	{
		StrengthLevelFrame levelFrame = CommonUIManager.Instance.GetFrame(ID_FRAME.ID_STRENGHT_LEVEL_FRAME) as StrengthLevelFrame;
		StrengthLevelDetialFrame frame = CommonUIManager.Instance.GetFrame(ID_FRAME.ID_STRENGHT_LEVEL_DETIAL_FRAME) as StrengthLevelDetialFrame;
		// Acts only when both the level frame and its detail frame can be found; the detail frame
		// then shows the level frame's active slot.
		if (null != frame && null != levelFrame)
		{
			frame.ShowSlot(levelFrame.GetActiveSlot());
		}
	}

	void OnActiveLevelUpCallBack()
	{
		StrengthLevelFrame levelFrame = CommonUIManager.Instance.GetFrame(ID_FRAME.ID_STRENGHT_LEVEL_FRAME) as StrengthLevelFrame;
		StrengthLevelDetialFrame frame = CommonUIManager.Instance.GetFrame(ID_FRAME.ID_STRENGHT_LEVEL_DETIAL_FRAME) as StrengthLevelDetialFrame;
		if (null != frame && null != levelFrame)
		{
			frame.ShowSlot(levelFrame.GetActiveSlot());
		}
	}

	void OnActiveLevelUp()
	{
		CommonUIManager.Instance.Recheck = 3;
		// Both ShowUI calls carry the same callback, and it has an effect only once both frames
		// can be found.
		CommonUIManager.Instance.ShowUI(ID_FRAME.ID_STRENGHT_LEVEL_FRAME, OnActiveLevelUpCallBack, false);
		CommonUIManager.Instance.ShowUI(ID_FRAME.ID_STRENGHT_LEVEL_DETIAL_FRAME, OnActiveLevelUpCallBack, false);
		NetLogic.Instance.GetIfGuidUIOpened(GuidUIType.EquipmentStrengthen);
	}

	void OnShowSoul()
	{
		CommonUIManager.Instance.ShowUI(ID_FRAME.ID_STRENGHT_LEVEL_FRAME, OnShowSoulCallBack, false);
		CommonUIManager.Instance.ShowUI(ID_FRAME.ID_STRENGHT_LEVEL_DETIAL_FRAME, OnShowSoulCallBack, false);
		CommonUIManager.Instance.Recheck = 3;
	}

	void OnShowInsert()
	{
		CommonUIManager.Instance.ShowUI(ID_FRAME.ID_INSERT_FRAME, null, false);
		CommonUIManager.Instance.ShowUI(ID_FRAME.ID_PACKAGE_FRAME, null, false);
		NetLogic.Instance.GetIfGuidUIOpened(GuidUIType.Socket);
		CommonUIManager.Instance.Recheck = 10;
	}

	void OnScaleTask(GameObject go)
	{
		m_ShowTask = !m_ShowTask;

		UpdateTaskShow();
	}

	void UpdateTaskShow()
	{
        // The task panel sits at x -110 when shown and x 150 when hidden, tweened over 0.5
        // seconds; the toggle button is turned 180 degrees while the panel is hidden.
        Vector3 vec3 = m_ShowTask == true ? new Vector3(-110f, 70, 0) : new Vector3(150f, 70, 0);
        TweenPosition.Begin(Go_Task, 0.5f, vec3);

        btn_ScailTask.transform.localRotation = m_ShowTask == true ? Quaternion.identity : Quaternion.Euler(0f, 0f, 180f);
    }

	void ShowTask()
	{
		m_ShowTask = true;
		UpdateTaskShow();
	}

	void HideMenu()
	{
		m_ShowMenu = false;
		// Collapses the grids at once, with no tween and no change to the chat panel.
		OnScailEnd(null);
	}

	void ShowMenu()
	{
		// Sets the flag and places both grids at their open position at once; scale and chat panel
		// are left as they are.
		m_ShowMenu = true;
		gridMenu.transform.localPosition = Vector3.zero;
		gridUp.transform.localPosition = Vector3.zero;

	}

	void UpdateMenuShow()
	{
		// Acts only when the chat panel's state disagrees with the wanted state, so repeated calls
		// with the same m_ShowMenu do nothing. The chat panel is hidden while the menu is open.
		if (chatScript.gameObject.activeSelf != !m_ShowMenu)
		{
			chatScript.gameObject.SetActive(!m_ShowMenu);
			if (m_ShowMenu)
			{
				// Opening lays out the grids, starts their particles, jumps them to the saved
				// offsets at full scale, then tweens them to zero while the menu button turns to
				// MenuRoataion.
				gridMenu.Reposition();
				gridUp.Reposition();
				NGUITools.PlayParticleSystem(gridMenu.gameObject);
				NGUITools.PlayParticleSystem(gridUp.gameObject);
				gridMenu.transform.localPosition = MenuPos;
				gridUp.transform.localPosition = upPos;
				gridMenu.transform.localScale = Vector3.one;
				gridUp.transform.localScale = Vector3.one;
				TweenPosition.Begin(gridMenu.gameObject, MenuTime, Vector3.zero);
				TweenPosition.Begin(gridUp.gameObject, MenuTime, Vector3.zero);
				TweenRotation.Begin(btn_MenuScale.gameObject, MenuTime, Quaternion.Euler(0f, 0f, MenuRoataion));
			}
			else
			{
				NGUITools.StopParticleSystem(gridUp.gameObject);
				NGUITools.StopParticleSystem(gridMenu.gameObject);
				// Closing tweens back to the saved offsets and collapses in OnScailEnd when each
				// tween ends. A grid that is inactive in the hierarchy would not tween, so it is
				// collapsed at once.
				if (gridMenu.gameObject.activeInHierarchy)
				{
					TweenPosition tween = TweenPosition.Begin(gridMenu.gameObject, MenuTime, MenuPos);
					tween.eventReceiver = gameObject;
					tween.callWhenFinished = "OnScailEnd";
					tween = TweenPosition.Begin(gridUp.gameObject, MenuTime, upPos);
					tween.eventReceiver = gameObject;
					tween.callWhenFinished = "OnScailEnd";
					TweenRotation.Begin(btn_MenuScale.gameObject, MenuTime, Quaternion.Euler(0f, 0f, 0f));
				}
				else
				{
					OnScailEnd(null);
				}
			}
		}
	}

	void OnMenuShowed(UITweener t)
	{
		for (int i = 0; i < go_Fxs.Length; ++i)
		{
			go_Fxs[i].gameObject.transform.localPosition = new Vector3(0, 0, -20);
		}
	}
	void OnScailEnd(UITweener t)
	{
		// Collapses both grids onto the menu button at zero scale and zeroes every child position,
		// so the next Reposition lays them out from scratch. When closing by tween this runs once
		// per grid tween, which applies the same settings twice.
		gridMenu.transform.position = btn_MenuScale.transform.position;
		gridUp.transform.position = btn_MenuScale.transform.position;
		gridMenu.transform.localScale = Vector3.zero;
		gridUp.transform.localScale = Vector3.zero;
        btn_MenuScale.transform.localRotation = Quaternion.Euler(0f,0f,0f);

		for(int i = 0; i < gridMenu.transform.childCount; ++i)
		{
			Transform child = gridMenu.transform.GetChild(i);
			child.localPosition = Vector3.zero;
		}

		for (int i = 0; i < gridUp.transform.childCount; ++i)
		{
			Transform child = gridUp.transform.GetChild(i);
			child.localPosition = Vector3.zero;
		}
	}


    void OnShowExchange(GameObject go)
    {
        CommonUIManager.Instance.ShowUI(ID_FRAME.ID_EXCHAGE_FRAME, null, false);
    }

    void OnPractice (GameObject go)
	{
		// Toggles the hero's hang-on mode.
		if (Hero.MyHero.mHangOn)
		{
			Hero.MyHero.EndHangOn();
		}
		else
		{
			Hero.MyHero.BeginHangOn();
		}
	}

    public void UpdateBtn()
	{
		int nServiceNum = ActivityManager.MyActivityManager.GiftNum;
		if (nServiceNum > 0)
		{
			lb_ServiceActionNum.text = nServiceNum.ToString();
			sp_ServiceActionNum.enabled = true;
			lb_ServiceActionNum.enabled = true;
		}
		else
		{
			sp_ServiceActionNum.enabled = false;
			lb_ServiceActionNum.enabled = false;
		}
        // The wing button shows the wing sprite when wings are unlocked and the seal sprite
        // otherwise.
        sp_Wing.spriteName = WingManager.MyWingManager.m_bIsOpen ? "wing" : "seal";

		if (null != m_OpenBtn)
		{
			foreach (OpenBtn btn in m_OpenBtn)
			{
				// Exactly one of the two tests holds: a button with level 20 is hidden at hero
				// level 19 and shown at level 20. A null btn is skipped, and SetActive is called
				// only when the state changes.
				if (Hero.MyHero.Level >= btn.level)
				{
                    if (null != btn.btn)
                    {
                        if (!btn.btn.activeSelf)
                        {
                            btn.btn.SetActive(true);
                        }
                    }
				}
                if(Hero.MyHero.Level < btn.level)
                {
                    if (null != btn.btn)
                    {
                        if (btn.btn.activeSelf)
                        {
                            btn.btn.SetActive(false);
                        }
                    }
                }
			}
		}


        // In the city and outside the guide, the energy bar uses the green sprite and the task
        // panel is forced open.
        if (Hero.MyHero.InCity && !Game.Instance.IsGuider)
        {
            sd2MP.sp.spriteName = "xuetiao_green";
            ShowTask();
        }

        // The gift, gamble, splinter and first-pay buttons are updated only when role data exists;
        // the recharge gift button stays visible until the first-pay gift is taken.
        if (null != Hero.MyHero.myRoleData)
        {
            btn_ObtainPhyisc.gameObject.SetActive(GiftManager.MyGiftManager.IsCanGetGP);
			btn_GetGem.gameObject.SetActive(GiftManager.MyGiftManager.bGemGift);

			btn_Award.gameObject.SetActive(GambleManager.MyGambleManager.m_bOpen);

            btn_day13.SetActive(ActivityManager.MyActivityManager.m_bShowSplinterActivity);
			MissionPlane.Instance.UpdateMisstionBtn();
			if (PayGiftManager.MyPayGiftManager.m_FirstPayState == GiftStatus.Gift_Got)
			{
				btn_RechargeGift.SetActive(false);
			}
			else
			{
				btn_RechargeGift.SetActive(true);
			}
        }
		// The diamond machine needs the treasure event open and its remaining time above zero.
		btn_DimandMachine.gameObject.SetActive(ExchangeManager.MyExchangeManager.m_bTreasureGodOpen && ExchangeManager.MyExchangeManager.m_nTreasurLeftTime > 0);
		btn_HaoLi.gameObject.SetActive(PayGiftManager.MyPayGiftManager.m_bshow);
        CheckSluiceGo();

        // Reapplies the menu state, which does nothing unless the chat panel disagrees with
        // m_ShowMenu.
        UpdateMenuShow();

		repositionBtn = true;
        btn_Share.gameObject.SetActive(false);
    }

    public void UpdateExchageFx()
    {
        // The gold effect shows only while ExchangeTime is zero.
        if (Hero.MyHero.ExchangeTime == 0)
            tx_Gold.SetActive(true);
        else
            tx_Gold.SetActive(false);
    }


	public override void OnEnterScene()
	{
		// A pending DEATH tip replays the power effect once and removes that reason, so later
		// scene entries do not replay it.
		if (GameTipManager.instance.IsContain(GameTipManager.TIP_RESON.DEATH))
		{
			NGUITools.ResetGameObject(go_PowerFulEffect);
			GameTipManager.instance.RemoveReson(GameTipManager.TIP_RESON.DEATH);
		}
		else
		{
			go_PowerFulEffect.SetActive(false);
		}
		
		go_SkillFx.SetActive(false);
		UpdateBtn();
		if (Hero.MyHero.InCity && !Game.Instance.IsGuider)
		{
			m_ShowTask = true;
		}
		else
		{
			m_ShowTask = false;
		}
		UpdateTaskShow();
        GameTipManager.instance.ShowQeque();
        // On entering the city, the comment frame opens whenever its flag is set. The challenge
        // and new-copy flags are cleared before their frames open, so each request opens its frame
        // once.
        if (Hero.MyHero.InCity && ExchangeManager.MyExchangeManager.m_bShowPraiseUI)
        {
            CommonUIManager.Instance.ShowUI(ID_FRAME.ID_COMMENT_FRAME, null, false);
        }
		if (Hero.MyHero.InCity && Game.Instance.bIsChallenge)
		{
			Game.Instance.bIsChallenge = false;
			CommonUIManager.Instance.ShowUI(ID_FRAME.ID_CHALLENGE_FRAME, null, false);
		}
        if (Hero.MyHero.InCity && CopyManager.MyCopyManager.IsShowFubenUI)
        {
            CopyManager.MyCopyManager.IsShowFubenUI = false;
            // The new copy frame is switched to single-player mode through OnSingleNormalBack, and
            // the top bar is hidden.
            CommonUIManager.Instance.ShowUI(ID_FRAME.ID_NEW_FUBEN_FRAME, OnSingleNormalBack, false);
            CommonUIManager.Instance.HideTop();
        }
    }

    void OnSingleNormalBack()
    {
        FuBenFrameNew fubenFrame = CommonUIManager.Instance.GetFrame(ID_FRAME.ID_NEW_FUBEN_FRAME) as FuBenFrameNew;
        if (null != fubenFrame)
        {
            fubenFrame.SetType(FubenFrameType.SINGLE_MAN);
        }
    }

    void ApplyMultiInfo(GameObject go)
    {
        CopyManager.MyCopyManager.ApplyMultiInfo();
    }

    public override void OnLoad()
	{
		go_PowerFulEffect.SetActive(false);
		// Subscribes to the hero and manager events that OnDestroy later removes.
		Hero.onAttrDataChanged += OnAttrDataChanged;
		Hero.onMissionChanged += UpdateBtn;
		GiftManager.MyGiftManager.onCanGetGPReturn += onCanGetGPReturn;
		btn_BuyPhysics.onClick += delegate(GameObject go)
		{
			VIPManager.MyVIPManager.ClickAddGamePoint();
		};

		// The offsets must be captured before HideMenu below, because OnScailEnd moves both grids
		// onto the menu button; capturing them later would record the collapsed position as the
		// start of the open tween.
		MenuPos = gridMenu.transform.localPosition;
		upPos = gridUp.transform.localPosition;
		NGUITools.StopParticleSystem(gridMenu.gameObject);
		NGUITools.StopParticleSystem(gridUp.gameObject);
		m_ShowMenu = false;

		btn_MutiPlayerFuben.onClick += ApplyMultiInfo;
		Hero.OnStartMove += OnStartMove;
		GlobalTools.Instance.onShowUI += OnUIActive;
        target.Init();

		btn_scailMenu.onClick += OnScaleMenu;
         btn_ScailTask.onClick += OnScaleTask;
         GameSceneManager.onEnterScene += OnEnterScene;
		btn_ObtainPhyisc.onClick += delegate(GameObject go)
		{
			GiftManager.MyGiftManager.GetDayGamePoint();
		};

		ExchangeManager.MyExchangeManager.onGetLoginGift += UpdateBtn;

		Hero.onGotNewSkill += onGotNewSkill;
		go_SkillFx.SetActive(false);
		SkillManager.MySkill.OnOpenSkillUI += OnOpenSkillUI;
		WingManager.MyWingManager.onOpenUI += OnOpenWingUI;
		ActivityManager.MyActivityManager.onOpenUI += OnOpenActivityUI;

		PayGiftManager.MyPayGiftManager.onUpdateFirstPayState += UpdateBtn;
		GlobalTools.onHideUIAll += UpdateBtn;

		GlobalTools.Instance.onShowUI += OnShowUI;
        ExchangeManager.MyExchangeManager.onTreasureOpenOrNot += UpdateBtn;

		GiftManager.MyGiftManager.OnRefreshGemGift += UpdateBtn;
		GambleManager.MyGambleManager.onEnable += UpdateBtn;
		ActivityManager.MyActivityManager.onRefreshUI += OnRefreshServiceAction;
		PeeragesManager.MyPeeragesManager.OnRefresh += UpdateBtn;
		PayGiftManager.MyPayGiftManager.onUpdatePayGift += UpdateBtn;

		btn_monthcards.onClick += delegate(GameObject go)
		{
			if (MonthCardManager.Instance.OnOpenMonthCards != null)
			{
				MonthCardManager.Instance.OnOpenMonthCards();
			}
		};

		HideMenu();
		base.OnLoad();
    }

	void OnStartMove()
	{
		// Any hero movement closes the menu.
		m_ShowMenu = false;
		UpdateMenuShow();
	}

	void onCanGetGPReturn(bool r)
	{
		UpdateBtn();
	}

	void OnSpriteAniEnd()
	{
	}

	void OnMpNotEnough()
	{
	}

	void UpdateMail()
	{
		// Polled every FixedUpdate; the badge shows the new mail count when it is positive, and
		// the text is written only when it changes.
		if (MailBoxManager.MyMailBoxManager.NewMail > 0)
		{
			if (!lb_MessageNum.enabled)
			{
				lb_MessageNum.enabled = true;
			}

			if (lb_MessageNum.text != MailBoxManager.MyMailBoxManager.NewMail.ToString())
			{
				lb_MessageNum.text = MailBoxManager.MyMailBoxManager.NewMail.ToString();
			}
			if (!sprite_MessageNum.enabled)
			{
				sprite_MessageNum.enabled = true;
			}
		}
		else
		{
			lb_MessageNum.enabled = false;
			sprite_MessageNum.enabled = false;
		}
	}

	void UpdateVip()
	{
		// Same pattern for claimable VIP gifts: badge and count shown when the count is positive,
		// each property written only when it changes.
		int nCanGetVipGiftNum = VIPManager.MyVIPManager.GetVIPGiftCanGetNum();
		if (nCanGetVipGiftNum > 0)
		{
			if (!lb_VipNum.enabled)
			{
				lb_VipNum.enabled = true;
			}

			if (!sprite_VipNum.enabled)
			{
				sprite_VipNum.enabled = true;
			}

			if (lb_VipNum.text != nCanGetVipGiftNum.ToString())
			{
				lb_VipNum.text = nCanGetVipGiftNum.ToString();
			}
		}
		else
		{
			if (lb_VipNum.enabled)
			{
				lb_VipNum.enabled = false;
			}
			if (sprite_VipNum.enabled)
			{
				sprite_VipNum.enabled = false;
			}
		}


	}

	protected override void FixedUpdate()
	{
		UpdateMuti();
		UpdateMail();
		UpdateVip();
		// One deferred reposition per UpdateBtn call; the menu grids are laid out again as well
		// while the menu is open.
		if (repositionBtn)
		{
			btn_table.Reposition();
			repositionBtn = false;
			if(m_ShowMenu)
			{
				gridMenu.Reposition();
				gridUp.Reposition();
			}
		}
		base.FixedUpdate();
	}

	protected override void OnActive(bool active)
	{
		base.OnActive(active);
		// When bActive is set after the base call, the buttons and gold effect are refreshed.
		// Platform account peers are disconnected on any activation change whenever a peer exists.
		if (bActive)
		{
			UpdateBtn();
            UpdateExchageFx();
		}

		if (PlatAccountPeer.Instance.peer != null)
		{
			PlatAccountPeer.Instance.DisconnectAll();
		}

	}

	private void UpdateMonthCards()
	{
		if (MonthCardManager.Instance.iscanobtaincards)
		{
			btn_monthcards.gameObject.SetActive(true);
			btn_monthcards.transform.localPosition = btn_RechargeGift.activeSelf == true ? new Vector3(576, -80, 0) : new Vector3(492, -80, 0);
		}
		else
		{
			btn_monthcards.gameObject.SetActive(false);
		}
	}

	public void ShowTime(GameObject game)
	{
		// Toggles the label between x 88 (shown) and x -110 (hidden). Every press schedules
		// ReturnTimeLabel in 3 seconds, which hides the label and stops polling; showing the label
		// also starts polling the server time once per second.
		showTimeLable = !showTimeLable;
		Vector3 vec3 = showTimeLable == true ? new Vector3(88, 0f, 0) : new Vector3(-110, 0, 0);
		TweenPosition.Begin(Go_Time, 0.5f, vec3);
		btn_ShowTime.transform.localRotation = showTimeLable == true ? Quaternion.Euler(0f, 0f, 0f) : Quaternion.Euler(0f, 0f, 180f);
		Invoke("ReturnTimeLabel", 3f);
		if (showTimeLable == true)
		{
			InvokeRepeating("SendLocker", 0f, 1f);
		}
	}

	public bool showTimeLable = false;

	public void UpDateServerTime()
	{
		// Places the label in the shown position without a tween and polls the server every
		// second; ReturnTimeLabel ends both after 6 seconds.
		Go_Time.transform.localPosition = new Vector3(88, 0f, 0);
		btn_ShowTime.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);

		Invoke("ReturnTimeLabel", 6f);
		InvokeRepeating("SendLocker", 0f, 1f);
	}

	void ReturnTimeLabel()
	{
		if (showTimeLable == true)
		{
			btn_ShowTime.transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
			TweenPosition.Begin(Go_Time, 0.5f, new Vector3(-110, 0, 0));
			showTimeLable = false;
		}
		// CancelInvoke by name stops every SendLocker repetition, including those started by
		// several presses.
		CancelInvoke("SendLocker");
	}

	public void SendLocker()
	{
		// Each poll asks for the server time with argument 2, the same call Awake makes.
		NetLogic.Instance.Getservertime(2);
	}
}
