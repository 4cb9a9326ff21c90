/*
 * Runs the wishing-tree draw screen: on activation it reads the shared selected activity into the
 * static m_ac, looks up its ActivityConfig into temp, and fills the dates, score, gold-draw count
 * and prize slots. The three draw buttons check the hero's gems or gold against temp.nParam
 * indexed by draw type (0 single gem, 1 gem ten-draw, 2 gold) and send the request through
 * ApplyLottery. Server replies come back through onRefreshUI or onRefreshUITen, which update m_ac
 * and the labels, and a ten-draw also shows the won items in the bag frame after a delay.
 * RefreshFrame must run before any button handler, because they all read temp.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WishingTreeFrame : IFrame
{
	public UIEventListener btn_close;
	public UIEventListener btn_Gold;
	public UIEventListener btn_Gem;
	public UIEventListener btn_GemTen;
	public UIEventListener btn_change;
	public UIEventListener btn_help;
	public UILabel lb_date;
	public UILabel lb_time;
	public UILabel lb_count;
	public UILabel lb_score;
	public UIWishingTreeGiftItem[] items;

	/// <summary>
	/// Fill cursor into items, reset by RefreshFrame before each pass.
	/// </summary>
	private int i;
	/// <summary>
	/// Draw type of the last request or default choice; -1 until RefreshFrame first picks one, so
	/// only the first refresh chooses the default.
	/// </summary>
	public int LotteryType = -1;
	/// <summary>
	/// Prize cost group shown in the slots: 1 for the gold draw, 0 for the gem draws, compared
	/// against LuckyTree.CostType.
	/// </summary>
	public int costType = -1;
	/// <summary>
	/// Items won by the last ten-draw, handed to the bag frame by OnShowBag.
	/// </summary>
	private List<InvGameItem> list = new List<InvGameItem>();

	/// <summary>
	/// Config of the current activity, left null by RefreshFrame when the lookup fails; supplies
	/// prices (nParam) and the gold-draw cap (nAdditionParam).
	/// </summary>
	private ActivityConfig temp;

	/// <summary>
	/// Static, so it is shared by every instance and is replaced on each activation.
	/// </summary>
	public static SingleActivity m_ac;

	public GameObject obj;
	public GameObject obj2;

	public static WishingTreeFrame MyWishingTreeFrame = null;

	void Awake()
	{
		MyWishingTreeFrame = this;
	}

	protected override void OnActive (bool active)
	{
		base.OnActive (active);

		if (active) {
			obj.SetActive(false);
			obj2.SetActive(false);

			m_ac = ActivityManager.MyActivityManager.m_SelectAc;
			RefreshFrame();
		}
	}

	void Start()
	{
		btn_close.onClick += delegate(GameObject go) {
			OnClose();
		};

		btn_Gold.onClick += OnBtnGold;
		btn_Gem.onClick += OnBtnGem;

		btn_help.onClick += delegate(GameObject go) {
			if (ActivityManager.MyActivityManager.m_SelectAc != null) {
				CommonUIManager.Instance.ShowUI(ID_FRAME.ID_ACTIVITY_RULE_FRAME, OnCallBack);
			}
		};

		btn_change.onClick += OnBtnChange;
		btn_GemTen.onClick += OnBtnGemTen;

		Invoke("UpdateTime", 0);
	}

	protected override void Update ()
	{
		base.Update ();

		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(CommonUIManager.Instance.UIBackEventFlag == AndroidBackKeyFlag.CLOSE_UI)
			{
				OnClose();
			}
		}
	}

	private void OnClose()
	{
		ActivityManager.MyActivityManager.ApplyActivitiesInfo();
		if (GlobalTools.Instance.onShaLou != null) {
			GlobalTools.Instance.onShaLou (true);
		}
	}

	void OnCallBack()
	{
		var frame = CommonUIManager.Instance.GetFrame(ID_FRAME.ID_ACTIVITY_RULE_FRAME) as ActivityRuleFrame;

		if(frame != null)
		{
			frame.mKey = ActivityManager.MyActivityManager.m_SelectAc.GetDesc();
			frame.SetFrame();
		}
	}

	void OnBtnChange(GameObject go)
	{		
		CommonUIManager.Instance.ShowUI(ID_FRAME.ID_WISHING_SCORE_STORE_FRAME);
	}

	void OnBtnGem(GameObject go)
	{
		LotteryType = 0;
		costType = 0;

		// Gem cost for a single draw comes from temp.nParam[0].
		if(Hero.MyHero.Gem < temp.nParam[LotteryType])
		{
			UIFontEffectManager.AddFontEffect("NotEnoughGem",null,true,3.0f,0.2f,0.0f,0.3f,0.0f,false,false,0,20.0f,20.0f);
			return ;
		}

		ApplyLottery(LotteryType);
	}

	void OnBtnGold(GameObject go)
	{
		LotteryType = 2;
		costType = 1;

		// LotteryCount[2] is the number of gold draws used, capped by temp.nAdditionParam. With a
		// cap of 5 and 5 used, the handler shows "NotEnoughLotteryTime" and sends nothing.
		if(m_ac.LotteryCount[2] < temp.nAdditionParam)
		{
			if(Hero.MyHero.Gold < temp.nParam[LotteryType])
			{
				UIFontEffectManager.AddFontEffect("NotEnoughMoney",null,true,3.0f,0.2f,0.0f,0.3f,0.0f,false,false,0,20.0f,20.0f);
				return ;
			}
		}else
		{
			UIFontEffectManager.AddFontEffect("NotEnoughLotteryTime",null,true,3.0f,0.2f,0.0f,0.3f,0.0f,false,false,0,20.0f,20.0f);
			return ;
		}

		ApplyLottery(LotteryType);
	}

	void OnBtnGemTen(GameObject go)
	{
		if(m_ac == null)
		{
			return ;
		}

		if(temp == null)
		{
			return ;
		}

		LotteryType = 1;
		costType = 0;

		if(Hero.MyHero.Gem < temp.nParam[LotteryType])
		{
			UIFontEffectManager.AddFontEffect("NotEnoughGem",null,true,3.0f,0.2f,0.0f,0.3f,0.0f,false,false,0,20.0f,20.0f);
			return ;
		}

		ApplyLottery(LotteryType);
	}

	private string ShowMonthShort(int monthArab)
	{
		switch(monthArab)
		{
		case 1:
			return "Jan";
		case 2:
			return "Feb";
		case 3:
			return "Mar";
		case 4:
			return "Apr";
		case 5:
			return "May";
		case 6:
			return "Jun";
		case 7:
			return "Jul";
		case 8:
			return "Aug";
		case 9:
			return "Sep";
		case 10:
			return "Oct";
		case 11:
			return "Nov";
		case 12:
			return "Dec";
		default:
			return "N/A";
		}
	}

	void RefreshFrame()
	{
		if(m_ac == null)
		{
			return ;
		}

		// TryGetValue leaves temp null on a miss, which later makes OnBtnGemTen return early.
		if(!ActivityConfig.dic.TryGetValue(m_ac.m_nID,out temp))
		{
			return ;
		}

		// Activities whose time type is -1 show a localized fixed text instead of a begin and end
		// date.
		if (m_ac.GetTimeType != -1) {
			DateTime beginTime = DateTime.Parse (m_ac.m_BeginTime.ToString ());
			DateTime endTime = DateTime.Parse (m_ac.m_EndTime.ToString ());
			if ("English" == Localization.instance.currentLanguage) {
				lb_date.text = "EVENT TIME:" + ShowMonthShort (beginTime.Month) + "-" + beginTime.Day.ToString () + " UNTIL " + ShowMonthShort (endTime.Month) + "-" + endTime.Day.ToString ();
			} else {
				// The localized format takes four arguments: begin month, begin day, end month,
				// end day.
				lb_date.text = string.Format (Localization.Localize ("WishingTreeDate"), new object[]{ beginTime.Month.ToString (), beginTime.Day.ToString (), endTime.Month.ToString (), endTime.Day.ToString () });
			}

		} else if (m_ac.GetTimeType == -1) {
			lb_date.text = "          " + Localization.Localize ("ActionTimeYJ");
		}
		// The score is kept in m_TempValue[0]; an empty array shows 0.
		if(m_ac.m_TempValue.Length > 0)
		{
			lb_score.text = string.Format(Localization.Localize("WishingScore"),m_ac.m_TempValue[0].ToString());
		}else
		{
			lb_score.text = string.Format(Localization.Localize("WishingScore"),"0");
		}

		lb_count.text = string.Format(Localization.Localize("WishingLotteryTime"),m_ac.LotteryCount[2].ToString(),temp.nAdditionParam.ToString());

		// Fades the gold button once the cap is reached. The button only changes look; clicks
		// still reach OnBtnGold, which refuses on its own count check.
		if(temp.nAdditionParam <= m_ac.LotteryCount[2])
		{
			Gray = true;
		}else
		{
			Gray = false;
		}

		// The default choice only happens while LotteryType is still -1. For example, 3 of 5 gold
		// draws used picks gold (costType 1), and 5 of 5 picks the single gem draw (costType 0).
		if(LotteryType == -1)
		{
			if(m_ac.LotteryCount[2] < temp.nAdditionParam)
			{
				costType = 1;
				LotteryType = 2;
			}else
			{
				costType = 0;
				LotteryType = 0;
			}
		}

		i = 0;
		// Slots are filled in dictionary enumeration order with every LuckyTree whose CostType
		// matches, so items must hold at least as many slots as there are matching entries.
		foreach(LuckyTree t in LuckyTree.dic.Values)
		{
			if(t.CostType == costType)
			{
				items[i].m_LuckTree = t;
				i ++;
			}
		}
	}

	/// <summary>
	/// Sets the alpha of every widget under the gold button: 0.15 when true, 1.0 when false.
	/// </summary>
	private bool Gray
	{
		set
		{
			var widgets = btn_Gold.gameObject.GetComponentsInChildren<UIWidget>();
			
			foreach(var all in widgets)
			{
				var col = all.color;
				col.a = value ? 0.15f : 1.0f;
				all.color = col;
			}
		}
	}
	
	/// <summary>
	/// Server reply for a single draw. The score is always updated, but the count and fade are
	/// updated only for the gold type 2.
	/// </summary>
	public void onRefreshUI(byte nType,int count,int score)
	{
		m_ac.m_TempValue[0] = score;
		lb_score.text = string.Format(Localization.Localize("WishingScore"),m_ac.m_TempValue[0].ToString());

		if(nType == 2)
		{
			m_ac.LotteryCount[2] = count;
			
			lb_count.text = string.Format(Localization.Localize("WishingLotteryTime"),m_ac.LotteryCount[2].ToString(),temp.nAdditionParam.ToString());
			
			if(temp.nAdditionParam <= count)
			{
				Gray = true;
				// Returns before resetting obj when this draw used up the last gold draw.
				return ;
			}else
			{
				Gray = false;
			}
		}

		NGUITools.ResetGameObject(obj);
	}

	/// <summary>
	/// Server reply for a ten-draw. It recomputes the default type from the stored gold count,
	/// because the ten-draw set LotteryType to 1.
	/// </summary>
	public void onRefreshUITen(int score,int[] nItems)
	{
		m_ac.m_TempValue[0] = score;

		if(m_ac.LotteryCount[2] < temp.nAdditionParam)
		{
			LotteryType = 2;
			costType = 1;
		}else
		{
			LotteryType = 0;
			costType = 0;
		}

		lb_score.text = string.Format(Localization.Localize("WishingScore"),m_ac.m_TempValue[0].ToString());

		list.Clear();

		for(int i = 0; i < nItems.Length; i ++)
		{
			// Ids missing from LuckyTree.dic are skipped, so list can hold fewer than
			// nItems.Length entries.
			if(LuckyTree.dic.ContainsKey(nItems[i]))
			{
				list.Add(InvGameItem.createNewItem(LuckyTree.dic[nItems[i]].ItemID,LuckyTree.dic[nItems[i]].ItemNum,0));
			}
		}

		NGUITools.ResetGameObject(obj2);
		StartCoroutine(UpdateTenResult());
	}

	IEnumerator UpdateTenResult()
	{
		// The 4-second wait runs before the bag frame opens with the collected list.
		yield return new WaitForSeconds(4);

		CommonUIManager.Instance.ShowUI(ID_FRAME.ID_BAG_CONTENT_FRAME,OnShowBag);
	}

	void OnShowBag()
	{
		var frame = CommonUIManager.Instance.GetFrame(ID_FRAME.ID_BAG_CONTENT_FRAME) as BagContentFrame;
		frame.Set(list,null,1);
	}

	void UpdateTime()
	{
		if(m_ac == null)
		{
			return ;
		}

		DateTime endTime = DateTime.Parse(m_ac.m_EndTime.ToString());
		
		if(endTime > LocalTimeAdjustment.Localtimeadjustment.Now)                                 
		{                              
			TimeSpan timeSpan =endTime - LocalTimeAdjustment.Localtimeadjustment.Now;
			
			// Whole days are folded into the hour count, so 1 day 2 hours gives 26.
			int nHour = timeSpan.Hours + timeSpan.Days * 24;
			int nMin = timeSpan.Minutes;
			int nSec = timeSpan.Seconds;
			
			string str = "";
			str = nHour < 10 ? "0" + nHour : nHour.ToString();
			str += ":" + (nMin < 10 ? "0" + nMin : nMin.ToString());
			str += ":" + (nSec < 10 ? "0" + nSec : nSec.ToString());
			
			lb_time.text = str;
		}else
		{
			lb_time.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Sends nothing when the network check fails. Otherwise it sends the draw type and activity
	/// id, then calls onShaLou with true.
	/// </summary>
	public void ApplyLottery(int nType)
	{
		if(Game.Instance.NetWorkOk())
		{
			NetLogic.Instance.WishingTreeActive(nType,m_ac.m_nID);

			if (GlobalTools.Instance.onShaLou != null) {
				GlobalTools.Instance.onShaLou (true);
			}
		}
	}
}
