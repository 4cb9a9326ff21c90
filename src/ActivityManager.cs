/*
 * Wraps each row of the ActivityConfig table in a SingleActivity. A SingleActivity answers display
 * questions from its row and checks a gift claim or a month-card purchase before sending it to the
 * server through NetLogic. ActivityManager is a lazily created singleton. Its Init hooks the
 * CSV-loaded event, so that once ActivityConfig arrives one SingleActivity per row is built into
 * m_ActivitiesAll, while m_Activities is the working list the manager counts, filters and sorts.
 * On the Activity_OpenUI game event every entry recalculates its derived value, the list is sorted
 * by mark and the special-gift list and VIP purchase count are rebuilt. Then either the
 * exchange-code screen or the onOpenUI listener is shown, and ClickEnterActivity later routes a
 * chosen activity to its screen.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Games.Items;
using MobaMessage;
using Games.GlobeDefine;

/// <summary>
/// One event's client state. Nearly every member looks up its row in ActivityConfig.dic by m_nID
/// and returns a fixed fallback when the row is absent.
/// </summary>
public class SingleActivity
{
    /// <summary>
    /// Key into ActivityConfig.dic. Many members treat -1 as no activity, but the field starts at
    /// 0, so an unset instance relies on the dictionary lookup failing instead.
    /// </summary>
    public int m_nID;

    /// <summary>
    /// Begin, end and pull-off times stay null unless the row's nTimeType is 1, in which case
    /// OnCSVLoadeded parses them from yyyyMMdd values.
    /// </summary>
    public DateTime? m_BeginTime = null;

    public DateTime? m_EndTime = null;

    public DateTime? m_PullOffTime = null;

    /// <summary>
    /// Holds one status per entry of the row's nGiftID and is sized by Init. It stays null if Init
    /// found no row, so GiftNum and ApplyBuyMonthActivity depend on Init having succeeded.
    /// </summary>
    public GiftStatus[] m_GetGift;//礼品领取状态

    public int[] LotteryCount;//砸蛋活动活动奖品抽取次数；

    /// <summary>
    /// Sort key for ActivityManager.SortByType; higher marks come first.
    /// </summary>
    public int m_nMark = -1;

    /// <summary>
    /// Update overwrites index 1 from index 0. Index 0 is also the purchase count that ApplyGetGift
    /// checks and that UpdateGiftActivity sums into VipGiftBuyCount, and it must be 0 for a
    /// month-card purchase.
    /// </summary>
    public int[] m_TempValue = new int[2];//临时的值，比如购买了多少件等；如果这2个数字不满足条件，则不显示领取按钮；0-第一个值;1-第二个值；

    #region Init
    /// <summary>
    /// Allocates one GiftStatus per configured gift id, the lone -1 placeholder included, so a row
    /// with nGiftID [-1] still gets an array of length one.
    /// </summary>
    public void Init()
    {
        if (m_nID != -1 && ActivityConfig.dic.ContainsKey(m_nID))
        {
            int nCount = ActivityConfig.dic[m_nID].nGiftID.Length;
            m_GetGift = new GiftStatus[nCount];
        }
    }
    #endregion

    #region Data  get
    /// <summary>
    /// Returns the row's nDActiveID, the same value OnCSVLoadeded stored in m_nID, or -10 when the
    /// row is missing.
    /// </summary>
    public int ActivityID   //分类id 指向table
    {
        get
        {
            if (m_nID != -1 && ActivityConfig.dic.ContainsKey(m_nID))
                return ActivityConfig.dic[m_nID].nDActiveID;
            return -10;
        }
    }

    /// <summary>
    /// The -2 fallback makes the type tests in CheckIsWishingTree and ClickEnterActivity fail for
    /// an unknown id instead of throwing.
    /// </summary>
    public int ActivityType//分类
    {
        get
        {
            if (m_nID != -1 && ActivityConfig.dic.ContainsKey(m_nID))
                return ActivityConfig.dic[m_nID].nType;
            return -2;
        }
    }
    public int ActivitySubType//分子类，目前20使用
    {
        get
        {
            if (m_nID != -1 && ActivityConfig.dic.ContainsKey(m_nID))
                return ActivityConfig.dic[m_nID].nSubType;
            return -1;
        }
    }
    /// <summary>
    /// Counts the CanGet entries in m_GetGift and throws if Init never sized that array.
    /// </summary>
    public int GiftNum
    {
        get
        {
            int nCount = 0;
            foreach (GiftStatus gs in m_GetGift)
            {
                if (gs == GiftStatus.Gift_CanGet)
                    nCount++;
            }
            return nCount;
        }
    }

    public int IsHaveGift
    {
        get
        {
            if (ActivityConfig.dic.ContainsKey(m_nID))
                return ActivityConfig.dic[m_nID].IsGift;
            return 0;
        }
    }

    public int IsGroupbuy
    {
        get
        {
            if (ActivityConfig.dic.ContainsKey(m_nID))
                return ActivityConfig.dic[m_nID].IsGroupbuy;
            return 0;
        }
    }

    /// <summary>
    /// A row whose nGiftID is exactly [-1] counts as having no gifts: [-1] gives 0 and [101, 102]
    /// gives 2. ClickEnterActivity opens the single-pack screen when this is 1.
    /// </summary>
    public int GiftCount  //奖励物品
    {
        get
        {
            if (ActivityConfig.dic.ContainsKey(m_nID))
            {
                if (ActivityConfig.dic[m_nID].nGiftID.Length == 1 &&
                    ActivityConfig.dic[m_nID].nGiftID[0] == -1)
                    return 0; 
                return ActivityConfig.dic[m_nID].nGiftID.Length;
            }
            return 0;
        }
    }

    public string GetActivityIconName
    {
        get
        {
            if (ActivityConfig.dic.ContainsKey(m_nID))
            {
                return ActivityConfig.dic[m_nID].ActivityIcon;
            }
            return null;
        }
    }

    public int GetTableID
    {
        get
        {
            if (ActivityConfig.dic.ContainsKey(m_nID))
            {
                return ActivityConfig.dic[m_nID].TableID;
            }
            return 0;
        }
    }

    /// <summary>
    /// Returns the configured array unless its first entry is the "-1" placeholder; that case gives
    /// null, the same as a missing row. GetRewardDes follows the same rule.
    /// </summary>
    public string[] GetRewardIcons
    {
        get
        {
            if (ActivityConfig.dic.ContainsKey(m_nID)
                && ActivityConfig.dic[m_nID].RewardIcon.Length >=1
                && ActivityConfig.dic[m_nID].RewardIcon[0] != "-1")
            {
                return ActivityConfig.dic[m_nID].RewardIcon;
            }
            return null;
        }
    }

    public string[] GetRewardDes
    {
        get
        {
            if (ActivityConfig.dic.ContainsKey(m_nID)
                && ActivityConfig.dic[m_nID].RewardDes.Length >= 1
                && ActivityConfig.dic[m_nID].RewardDes[0] != "-1")
            {
                return ActivityConfig.dic[m_nID].RewardDes;
            }
            return null;
        }
    }
	#endregion

    /// <summary>
    /// Derives m_TempValue[1] as nSubParam percent of m_TempValue[0], truncated toward zero. For
    /// example, 250 with nSubParam 30 gives 75, and 7 with nSubParam 15 gives 1. A zero
    /// m_TempValue[0] leaves index 1 untouched. Called for every activity on Activity_OpenUI,
    /// before sorting.
    /// </summary>
    public void Update()
    {
        if (m_nID != -1 && ActivityConfig.dic.ContainsKey(m_nID) && m_TempValue[0] != 0)
        {
            float fValue = m_TempValue[0] * (ActivityConfig.dic[m_nID].nSubParam / 100f);
            m_TempValue[1] = (int)fValue;  
        }
    }

    #region Logic
    /// <summary>
    /// ActivityManager.GiftNum skips activities whose IsShow is not 1.
    /// </summary>
    public bool m_bIsShow
    {
        get
        {
            if (m_nID != -1 && ActivityConfig.dic.ContainsKey(m_nID))
            {
                return ActivityConfig.dic[m_nID].IsShow == 1;
            }
            return false;
        }
    }

    /// <summary>
    /// AboutPayment is one code read by several flags: 1 here, 3 for IsBuyMonthCard and 6 for
    /// IsShowTimeCount. It also selects the localisation key in ActivityStr.
    /// </summary>
    public bool IsAboutPayment
    {
        get
        {
            if (m_nID != -1 && ActivityConfig.dic.ContainsKey(m_nID))
            {
                return ActivityConfig.dic[m_nID].AboutPayment == 1;
            }
            return false;
        }
    }

	public bool IsShowTimeCount  //需要倒计时的type 
	{
		get
		{
			if (m_nID != -1 && ActivityConfig.dic.ContainsKey(m_nID))
			{
				return ActivityConfig.dic[m_nID].AboutPayment ==6;
			}
			return false;
		}
	}

    public bool IsBuyMonthCard
    {
        get
        {
            if (m_nID != -1 && ActivityConfig.dic.ContainsKey(m_nID))
            {
                return ActivityConfig.dic[m_nID].AboutPayment == 3;
            }
            return false;
        }
    }

    /// <summary>
    /// True for the top-up approach type; for an existing row IsShowAwardBtn is its exact opposite.
    /// </summary>
    public bool IsShowPlayerBtn
    {
        get
        {
            if (m_nID != -1 && ActivityConfig.dic.ContainsKey(m_nID))
            {
                return ActivityConfig.dic[m_nID].nType == (int)MobaMessage.LAT_TYPE.LAT_TOP_UP_APPROACH;
            }
            return false;
        }
    }

    /// <summary>
    /// False for the seven-day and level ranking types, true for every other configured type, and
    /// false when the row is missing.
    /// </summary>
    public bool IsShowAward
    {
        get
        {
            if (m_nID != -1 && ActivityConfig.dic.ContainsKey(m_nID))
            {
                return ActivityConfig.dic[m_nID].nType != (int)MobaMessage.LAT_TYPE.LAT_SEVEN_DAYS_TOP &&
                        ActivityConfig.dic[m_nID].nType != (int)MobaMessage.LAT_TYPE.LAT_LEVEL_TOP;
            }
            return false;
        }
    }

    public bool IsShowAwardBtn
    {
        get
        {
            if (m_nID != -1 && ActivityConfig.dic.ContainsKey(m_nID))
            {
                return ActivityConfig.dic[m_nID].nType != (int)MobaMessage.LAT_TYPE.LAT_TOP_UP_APPROACH;
            }
            return false;
        }
    }

    /// <summary>
    /// Reads nSubParam, the same field Update uses as the percentage for m_TempValue[1]; a value of
    /// 10 or more gives true.
    /// </summary>
    public bool IsAboutPayback
    {
        get
        {
            if (m_nID != -1 && ActivityConfig.dic.ContainsKey(m_nID))
            {
                return ActivityConfig.dic[m_nID].nSubParam >= 10;
            }
            return false;
        }
    }

    /// <summary>
    /// This getter has a side effect: when the requirement is unmet it shows a tip ("LevelLow" or
    /// "NotActive") before returning false. LimitType 0 compares the hero level with LimitNum, 1
    /// compares currMission with it, and any other LimitType passes. Example: LimitType 0, LimitNum
    /// 30 and level 25 show the tip and return false.
    /// </summary>
    public bool IsCanOpenUI
    {
        get
        {
            if (m_nID != -1 && ActivityConfig.dic.ContainsKey(m_nID))
            {
                if (ActivityConfig.dic[m_nID].LimitType == 0)//是角色等级
                {
                    if (Hero.MyHero.Level < ActivityConfig.dic[m_nID].LimitNum)
                    {
                        UIFontEffectManager.AddFontEffect("LevelLow", null);
                        return false;
                    }
                }
                else if (ActivityConfig.dic[m_nID].LimitType == 1)//是剧情进度
                {
                    if (Hero.MyHero.myRoleData.currMission < ActivityConfig.dic[m_nID].LimitNum)
                    {
                        UIFontEffectManager.AddFontEffect("NotActive", null);
                        return false;
                    }
                }
                return true;
            }
            return false;
        }
    }

    public int OpenUI
    {
        get
        {
            if (ActivityConfig.dic.ContainsKey(m_nID))
            {
                return ActivityConfig.dic[m_nID].openUI;
            }
            return -1;
        }
    }

    /// <summary>
    /// LimitType -1 also means no button, so the text is null in that case even if ButtonStr is
    /// filled.
    /// </summary>
    public string ActivityButtonStr
    {
        get
        {
            if (ActivityConfig.dic.ContainsKey(m_nID) && ActivityConfig.dic[m_nID].LimitType != -1)//-1 -> 没按钮
            {
                return ActivityConfig.dic[m_nID].ButtonStr;
            }
            return null;
        }
    }

    public int LimitType
    {
        get
        {
            if (ActivityConfig.dic.ContainsKey(m_nID))
            {
                return ActivityConfig.dic[m_nID].LimitType;
            }
            return 0;
        }
    }

    /// <summary>
    /// IsCanOpenUI runs first, so a blocked player sees its tip and nothing opens. openUI is cast
    /// straight to AssistUIType.
    /// </summary>
    public void ActivityButtonClick()
    {
        if (IsCanOpenUI && ActivityConfig.dic.ContainsKey(m_nID))
        {
            AssistantManager.MyAssistantManager.AssistGoTo((AssistUIType)ActivityConfig.dic[m_nID].openUI, ID_FRAME.ID_NONE);
        }
    }

    #region 月卡购买
    /// <summary>
    /// The checks run in order, and the first failure shows its tip and stops. They require enough
    /// gems for GiftRealCost, m_TempValue[0] still at 0, and the first gift not waiting to be
    /// claimed. Then a confirm box shows the price; OnBuyOk sends the purchase and OnCancel does
    /// nothing. m_GetGift must already be sized by Init.
    /// </summary>
    public void ApplyBuyMonthActivity()
    {
        int nMoney = GiftRealCost;
        if (Hero.mInstance.myRoleData.Gem < GiftRealCost)
        {
            UIFontEffectManager.AddFontEffect("NoGem", null);
            return;
        }
        if (m_TempValue[0] != 0)
        {
            UIFontEffectManager.AddFontEffect("OnlyZeroCanBuy", null);
            return;
        }
        if (m_GetGift[0] == GiftStatus.Gift_CanGet)
        {
            UIFontEffectManager.AddFontEffect("FirstGainGift", null);
            return;
        }
        MessageBox.Show("tip", "BuyMonthActivity", new string[] { nMoney.ToString() }, null,
            OnBuyOk, OnCancel, true, MessageBox.MESSAGE_BOX_TYPE.OK_CANEL, MessageBox.MESSAGE_TYPE.TIP, 6);
    }
    void OnCancel(object[] args)
    {

    }
    /// <summary>
    /// Sends the cost request with this activity's id if the network check passes; no local state
    /// changes here.
    /// </summary>
    void OnBuyOk(object[] args)
    {
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.CostMoneyAndOther((int)MobaMessage.MsgID.MONEY2234321, m_nID);
        }
    }

    #endregion

    /// <summary>
    /// Builds the key "ActivityStr" plus AboutPayment and treats a lookup that returns the key
    /// itself as no text. Untranslated codes therefore give null, and AboutPayment -1 gives null
    /// too.
    /// </summary>
    public string ActivityStr()
    {
        if (ActivityConfig.dic.ContainsKey(m_nID))
        {
            int nIndex = ActivityConfig.dic[m_nID].AboutPayment;
            if (nIndex != -1)
            {
                string strkey = "ActivityStr" + nIndex.ToString();
                string str = Localization.instance.Get(strkey);
                if (str == strkey)
                {
                    return null;
                }
                else
                    return str;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the raw progress count m_TempValue[0] when the row exists, otherwise 0.
    /// </summary>
    public int ActivityNum()
    {
        if (ActivityConfig.dic.ContainsKey(m_nID))
        {
            return m_TempValue[0];
        }
        return 0;
    }

    public int VipLevel
    {
        get
        {
            if (m_nID != -1 && ActivityConfig.dic.ContainsKey(m_nID))
            {
                return ActivityConfig.dic[m_nID].VipLevel;
            }
            return 0;
        }
    }

    #region Gift   礼包及道具
    /// <summary>
    /// nIndex must lie within GiftIcon, or the array access throws.
    /// </summary>
    public string GetGiftIcon(int nIndex)
    {
        if (m_nID != -1 && ActivityConfig.dic.ContainsKey(m_nID))
        {
            return ActivityConfig.dic[m_nID].GiftIcon[nIndex];
        }
        return null;
    }

    /// <summary>
    /// outGiftID stays -1 unless the id at nIndex exists in GiftConfig, so callers can tell no gift
    /// from a gift with an empty item list. nIndex must lie within nGiftID.
    /// </summary>
    public List<InvGameItem> GetGiftItem(int nIndex, out int outGiftID)
    {
        outGiftID = -1;
        if (m_nID != -1 && ActivityConfig.dic.ContainsKey(m_nID))
        {
            int nGiftID = ActivityConfig.dic[m_nID].nGiftID[nIndex];
            if (GiftConfig.dic.ContainsKey(nGiftID))
            {
                outGiftID = nGiftID;
                return GiftManager.MyGiftManager.GetItems(nGiftID);
            }
        }
        return null;
    }

    public int GiftItemNum
    {
        get
        {
            if (m_nID != -1 && ActivityConfig.dic.ContainsKey(m_nID))
            {
                int nNum = 0;
                foreach (int n in ActivityConfig.dic[m_nID].nGiftID)
                {
                    if (GiftConfig.dic.ContainsKey(n))
                    {
                        nNum += GiftManager.MyGiftManager.GetItemNum(n);
                    }
                }
                return nNum;
            }
            return 0;
        }
    }
    /// <summary>
    /// True only when the configured id at nIndex is a key in GiftConfig.
    /// </summary>
    public bool HaveGiftItem(int nIndex)
    {
        if (m_nID != -1 && ActivityConfig.dic.ContainsKey(m_nID))
        {
            int nGiftID = ActivityConfig.dic[m_nID].nGiftID[nIndex];
            if (GiftConfig.dic.ContainsKey(nGiftID))
            {
                return true;
            }
        }
        return false;
    }



    #endregion

    #region Get String
    public string GetName()
    {
        if (m_nID != -1 && ActivityConfig.dic.ContainsKey(m_nID))
        {
            return ActivityConfig.dic[m_nID].namekey;
        }
        return null;
    }

    public string GetActivityDesc()
    {
        if (m_nID != -1 && ActivityConfig.dic.ContainsKey(m_nID))
        {
            return ActivityConfig.dic[m_nID].description;
        }
        return null;
    }

    public string GetDesc()
    {
        if (m_nID != -1 && ActivityConfig.dic.ContainsKey(m_nID))
        {
            return ActivityConfig.dic[m_nID].description;
        }
        return null;
    }

    public string GetNameDesc()
    {
        if (m_nID != -1 && ActivityConfig.dic.ContainsKey(m_nID))
        {
            return ActivityConfig.dic[m_nID].namedescription;
        }
        return null;
    }

    /// <summary>
    /// Same rule as GiftCount: a lone -1 gift id means zero gifts.
    /// </summary>
    public int GetGiftNum()
    {
        if (ActivityConfig.dic.ContainsKey(m_nID))
        {
            if (ActivityConfig.dic[m_nID].nGiftID.Length == 1 &&
                    ActivityConfig.dic[m_nID].nGiftID[0] == -1)
                return 0;
            return ActivityConfig.dic[m_nID].nGiftID.Length;
        }
        return 0;
    }

    /// <summary>
    /// Returns the raw first id, which may be the -1 placeholder, or 0 when the row is missing.
    /// </summary>
    public int GetFirstGift()
    {
        if (ActivityConfig.dic.ContainsKey(m_nID))
        {
            return ActivityConfig.dic[m_nID].nGiftID[0];
        }
        return 0;
    }

    /// <summary>
    /// Passes the configured id straight to GiftManager without checking GiftConfig, unlike
    /// GetGiftItem. GetGiftDesc below does the same.
    /// </summary>
    public string GetGiftName(int nIndex)
    {
        if (m_nID != -1 && ActivityConfig.dic.ContainsKey(m_nID))
        {
            int nGiftID = ActivityConfig.dic[m_nID].nGiftID[nIndex];
            return GiftManager.MyGiftManager.GetGiftBoxNameKey(nGiftID);
        }
        return null;
    }

    public string GetGiftDesc(int nIndex)
    {
        if (m_nID != -1 && ActivityConfig.dic.ContainsKey(m_nID))
        {
            int nGiftID = ActivityConfig.dic[m_nID].nGiftID[nIndex];
            return GiftManager.MyGiftManager.GetGiftDesc(nGiftID);
        }
        return null;
    }
    #endregion

    #region 兑换礼物
    /// <summary>
    /// The bag-space check applies to every activity type. The level, VIP-limit, purchase-count and
    /// gem checks apply to LAT_SPECIAL_GIFT rows only. The first failed check shows a tip or the
    /// gem-lack prompt and returns; otherwise the reward request for nIndex goes out if the network
    /// is up.
    /// </summary>
    public void ApplyGetGift(int nIndex)
    {
        if (Hero.MyHero.HeroBackpack.GetEmptySlotNum()
            <= GiftItemNum)
        {
            UIFontEffectManager.AddFontEffect("NotEnoughEmptySlot", null);
            return;
        }
        if (m_nID != -1 && ActivityConfig.dic.ContainsKey(m_nID)
            && ActivityConfig.dic[m_nID].nType == (int)MobaMessage.LAT_TYPE.LAT_SPECIAL_GIFT)
        {
            if (ActivityConfig.dic[m_nID].LimitNum > Hero.MyHero.Level)
            {
                //等级不足
                UIFontEffectManager.AddFontEffect("LevelLow", null);
                return;
            }
            // The VIP limit counts purchases across all VIP gift activities, as summed by
            // ActivityManager.UpdateGiftActivity, not just this one.
            if (VipLevel > 0)//vip 活动礼包 限制数量
            {
                int nVipGiftCount = (int)SceneDefine.instance.DefineCoefficients(
                    GameDefineNum.GameDefine_VipGiftLimit, 0);
                if (ActivityManager.MyActivityManager.VipGiftBuyCount >= nVipGiftCount)
                {
                    UIFontEffectManager.AddFontEffect("VipActivityBuyNumZero", null);
                    return;
                }
            }
            // The count check blocks once m_TempValue[0] reaches nCondition, unless nCondition is
            // 0 or less or the buy type is GIFT_NO_LIMIT. For example, nCondition 3 with
            // m_TempValue[0] at 3 blocks, while nCondition 0 never blocks here.
            if (m_TempValue[0] >= ActivityConfig.dic[m_nID].nCondition
                && ActivityConfig.dic[m_nID].nCondition > 0
                && GiftBuyType != (int)GIFT_CD_TYPE.GIFT_NO_LIMIT
                )
            {
                //购买次数不足
                UIFontEffectManager.AddFontEffect("ActivityBuyNumZero", null);
                return;
            }
            // A free gift, marked by a cost of -1, passes this test at any gem count.
            if (GiftRealCost > Hero.MyHero.Gem)
            {
                //钻石不足
                ExchangeManager.MyExchangeManager.OnGemLack();
                return;
            }
        }
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.GetDynamicAcitveReward(m_nID, nIndex);
        }
    }

    public int GiftMaxNum
    {
        get
        {
            if (m_nID != -1 && ActivityConfig.dic.ContainsKey(m_nID))
            {
                return ActivityConfig.dic[m_nID].nCondition;
            }
            return 0;
        }
    }

    /// <summary>
    /// nwardtime is compared with GIFT_CD_TYPE values; GIFT_NO_LIMIT lifts the purchase-count cap
    /// in ApplyGetGift.
    /// </summary>
    public int GiftBuyType
    {
        get
        {
            if (m_nID != -1 && ActivityConfig.dic.ContainsKey(m_nID))
            {
                return ActivityConfig.dic[m_nID].nwardtime;
            }
            return 0;
        }
    }

    //真实价格 -1 表免费
    public int GiftRealCost
    {
        get
        {
            if (m_nID != -1 && ActivityConfig.dic.ContainsKey(m_nID))
            {
                return ActivityConfig.dic[m_nID].nParam[0];
            }
            return 0;
        }
    }

    /// <summary>
    /// Reads nParam[1], so the row needs at least two nParam entries or this throws.
    /// </summary>
    public int GiftFakeCost//原始价格
    {
        get
        {
            if (m_nID != -1 && ActivityConfig.dic.ContainsKey(m_nID))
            {
                return ActivityConfig.dic[m_nID].nParam[1];
            }
            return 0;
        }
    }
    #endregion

    #region Get  Type


    public int GetTimeType
    {
        get
        {
            if (m_nID != -1 && ActivityConfig.dic.ContainsKey(m_nID))
            {
                return ActivityConfig.dic[m_nID].nTimeType;
            }
            return 0;
        }
    }
    #endregion

    #region 特殊活动
    /// <summary>
    /// 请求到达排行榜时间，服务器返回排行列表
    /// </summary>
    public void ApplySpecialResult()
    {
        // Nothing happens offline. Before the rank request, the row's whole nParam array is stored
        // in RankList, and afterwards the onShaLou callback is called with false if one is set.
        if (Game.Instance.NetWorkOk())
        {
            if (ActivityConfig.dic.ContainsKey(m_nID))
            {
                ActivityManager.MyActivityManager.RankList = ActivityConfig.dic[m_nID].nParam;
            }
            NetLogic.Instance.CommonGetUIInfoEvent((int)UI_TYPE.TYPE_SPECIAL_ACTIVITY_RANK, m_nID);
            if (GlobalTools.Instance.onShaLou != null)
            {
                GlobalTools.Instance.onShaLou(false);
            }
        }
    }
    #endregion

    #endregion
}

/// <summary>
/// A singleton reached through MyActivityManager, which creates it on first use. The constructor
/// subscribes OnGameEventHander to game events, so creating the instance also wires up event
/// handling.
/// </summary>
public class ActivityManager
{
    static ActivityManager mInstance;

    /// <summary>
    /// Total purchases across VIP gift activities. Write it through VipGiftBuyCount so the store
    /// button updates.
    /// </summary>
    int m_nVipGiftBuyCount;

    /// <summary>
    /// The working list that every counter, filter and sort below reads; UpdateActivities empties
    /// it.
    /// </summary>
    public List<SingleActivity> m_Activities = new List<SingleActivity>();

    /// <summary>
    /// Every configured activity keyed by id, filled by OnCSVLoadeded; a repeated id overwrites the
    /// earlier entry.
    /// </summary>
    public Dictionary<int, SingleActivity> m_ActivitiesAll = new Dictionary<int, SingleActivity>();

    /// <summary>
    /// Special-gift subset of m_Activities, rebuilt by UpdateGiftActivity.
    /// </summary>
    public List<SingleActivity> m_GiftActivity = new List<SingleActivity>();

    public string[] playerName = new string[20];

    public bool m_bIsFirstLogin = true;

    /// <summary>
    /// When true, the next Activity_OpenUI opens the exchange-code screen instead of calling
    /// onOpenUI, and resets this flag.
    /// </summary>
    public bool IsExchangeCode = false; //是否打开兑换界面

    /// <summary>
    /// Set by ClickEnterActivity before the activity's screen is shown.
    /// </summary>
    public SingleActivity m_SelectAc = null;

    /// <summary>
    /// Copied from a row's nParam by SingleActivity.ApplySpecialResult.
    /// </summary>
    public int[] RankList = null;//活动排行信息 两个数一组

    #region Delegate
    public delegate void voidDelgate();
    public voidDelgate onOpenUI = null;
    public voidDelgate onOpenPlayerListUI = null;

    public delegate void intDelgate(int id);
    /// <summary>
    /// onRefreshMallBtn fires on every m_bGiftShine write; onRefreshUI receives the activity id
    /// carried by an Activity_RefreshActivity event.
    /// </summary>
    public voidDelgate onRefreshMallBtn = null;

    public intDelgate onRefreshUI = null;

    #endregion

    public DateTime? m_ServerTime = null;//服务器时间

    public ActivityManager()
    {
        Game.Instance.onGameEvent += OnGameEventHander;
    }

    public static ActivityManager MyActivityManager
    {
        get
        {
            CreateInstance();
            return mInstance;
        }
    }

    public int VipGiftBuyCount
    {
        get
        {
            return m_nVipGiftBuyCount;
        }
        // Every write recomputes the store button, which stays on while the count is below the
        // configured VIP gift limit. For example, a limit of 5 and a count of 5 turn it off.
        set
        {
            m_nVipGiftBuyCount = value;
            int nMaxCount = (int)SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_VipGiftLimit, 0);
            if (MainFrame.MyFrame != null)
                MainFrame.MyFrame.SetStoreSub(m_nVipGiftBuyCount < nMaxCount ? true : false);//设置充值中心按钮状态
        }
    }

    public static void CreateInstance()
    {
        if (mInstance == null)
        {
            mInstance = new ActivityManager();
        }
    }

    /// <summary>
    /// The subscription covers only CSV loads that happen after this call.
    /// </summary>
    public void Init()
    {
        CSVHelper.CsvHelper.onCSVLoaded += OnCSVLoadeded;
    }
    #region CSV
    /// <summary>
    /// Ignores other tables. For each row it builds and inits a SingleActivity keyed by nDActiveID.
    /// Timed rows (nTimeType 1) begin at 00:00:00 on starttime and end or are pulled off at
    /// 23:59:59 on continuetime and nStaticTime. ParseExact throws if those values are not
    /// eight-digit yyyyMMdd strings.
    /// </summary>
    private void OnCSVLoadeded(string name)
    {
        if (name != "ActivityConfig")
            return;
        foreach (int nKey in ActivityConfig.dic.Keys)
        {
            SingleActivity sAc = new SingleActivity();
            sAc.m_nID = ActivityConfig.dic[nKey].nDActiveID;
            sAc.m_nMark = ActivityConfig.dic[nKey].nMark;
            sAc.Init();
            if (ActivityConfig.dic[nKey].nTimeType == 1)
            {
                string str = string.Format("{0} 00:00:00", ActivityConfig.dic[nKey].starttime);
                sAc.m_BeginTime = DateTime.ParseExact(str, "yyyyMMdd HH:mm:ss", System.Globalization.CultureInfo.CurrentCulture);
                str = string.Format("{0} 23:59:59", ActivityConfig.dic[nKey].continuetime);
                sAc.m_EndTime = DateTime.ParseExact(str, "yyyyMMdd HH:mm:ss", System.Globalization.CultureInfo.CurrentCulture);
                str = string.Format("{0} 23:59:59", ActivityConfig.dic[nKey].nStaticTime);
                sAc.m_PullOffTime = DateTime.ParseExact(str, "yyyyMMdd HH:mm:ss", System.Globalization.CultureInfo.CurrentCulture);
            }
            
            m_ActivitiesAll[sAc.m_nID] = sAc; 
        }
    }
    #endregion

    public void UpdateActivities()
    {
        m_Activities.Clear();
    }

    public void ApplyActivitiesInfo()
    {
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.GetDynamicAcitveList();
        }
    }

    /// <summary>
    /// Reads the hero's payment value live on every access.
    /// </summary>
    public int m_nPayment
    {
        get { return Hero.MyHero.myRoleData.Payment; }
    }


    /// <summary>
    /// Counts claimable gifts across shown activities only; SingleActivity.GiftNum does the same
    /// for one activity.
    /// </summary>
    public int GiftNum
    {
        get
        {
            int nCount = 0;
            foreach (SingleActivity sa in m_Activities)
            {
                if (sa.m_bIsShow)
                {
                    foreach (GiftStatus gs in sa.m_GetGift)
                    {
                        if (gs == GiftStatus.Gift_CanGet)
                            nCount++;
                    }
                }
            }
            return nCount;
        }
    }

    bool bGiftShine = false;
    /// <summary>
    /// The setter calls onRefreshMallBtn on every write, even when the value does not change.
    /// </summary>
    public bool m_bGiftShine
    {
        get { return bGiftShine; }
        set 
        { 
            bGiftShine = value;
            if (onRefreshMallBtn != null)
            {
                onRefreshMallBtn();
            }
        }
    }

    /// <summary>
    /// Resets VipGiftBuyCount to 0 and then adds each VIP gift's m_TempValue[0], so every addition
    /// goes through the setter and refreshes the store button. Shine turns on when a timed gift
    /// began less than one day ago. A gift started 20 hours ago gives TotalDays 0.83 and shines,
    /// while 30 hours gives 1.25 and does not. The final write fires onRefreshMallBtn.
    /// </summary>
    public void UpdateGiftActivity()
    {
        m_GiftActivity.Clear();
        bool bShine = false;
        VipGiftBuyCount = 0;
        foreach (SingleActivity sa in m_Activities)
        {
            if (ActivityConfig.dic[sa.m_nID].nType == (int)MobaMessage.LAT_TYPE.LAT_SPECIAL_GIFT)
            {
                m_GiftActivity.Add(sa);
                if (sa.VipLevel > 0)
                    VipGiftBuyCount += sa.m_TempValue[0];
                if (bShine == false &&
                    ActivityConfig.dic[sa.m_nID].nTimeType == 1)//表示限时
                {
                    TimeSpan dis = LocalTimeAdjustment.Localtimeadjustment.Now - (DateTime)sa.m_BeginTime;
                    if (dis.TotalDays < 1)
                    {
                        bShine = true;//开始时间小于一天，开始闪烁
                    }
                }
            }
        }
        m_bGiftShine = bShine;
    }

    public int GiftActivityNum
    {
        get
        {
            return m_GiftActivity.Count;
        }
    }

    /// <summary>
    /// Comparison for List.Sort: a higher m_nMark comes first, and equal marks fall back to
    /// ascending m_nID. For example, marks 5 and 2 put the 5 first, and equal marks with ids 3 and
    /// 8 put the 3 first.
    /// </summary>
    public static int SortByType(SingleActivity a, SingleActivity b)
    {
        if (a.m_nMark > b.m_nMark)
            return -1; //倒序
        else if (a.m_nMark == b.m_nMark)
        {
            if (a.m_nID >= b.m_nID)
                return 1;
            else
                return -1;
        }
        else
            return 1;
    }
        
    /// <summary>
    /// Indexes ActivityConfig.dic directly, so every entry of m_Activities needs a config row or
    /// this throws.
    /// </summary>
    public bool m_bShowSplinterActivity
    {
        get
        {
            foreach (var item in m_Activities)
            {
                if (ActivityConfig.dic[item.m_nID].nType == (int)MobaMessage.LAT_TYPE.LAT_SPLINTER)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Uses TryGetValue, so entries without a row are skipped rather than throwing; it matches
    /// nType 13.
    /// </summary>
    public bool m_bShowNotice
    {
        get
        {
            ActivityConfig cfg = null;
            foreach (var item in m_Activities)
            {
                if (ActivityConfig.dic.TryGetValue(item.m_nID, out cfg) && 13 == cfg.nType)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// 碎片兑换公告
    /// </summary>
    public SingleActivity Get_ActivityConfig(int type)
    {
        // Returns the first LAT_SPLINTER activity in list order, or null.
        foreach (var item in m_Activities)
        {
            if (ActivityConfig.dic[item.m_nID].nType == (int)MobaMessage.LAT_TYPE.LAT_SPLINTER)
            {
                return item;
            }
        }
        return null;
    }

    #region GameEvent

    /// <summary>
    /// On Activity_OpenUI, Update runs first so m_TempValue[1] is current, then the sort and
    /// UpdateGiftActivity run before any screen opens. Activity_RefreshActivity passes args[0] as
    /// an int to onRefreshUI. Other event types are ignored.
    /// </summary>
    void OnGameEventHander(GameEventArgs args)
    {
        switch (args.Type)
        {
            case GameETypes.Activity_OpenUI:
                foreach (SingleActivity sa in m_Activities)
                {
                    sa.Update();
                }
                m_Activities.Sort(SortByType);
                UpdateGiftActivity();
                if (IsExchangeCode)
                {
                    IsExchangeCode = false;
                    CommonUIManager.Instance.ShowUI(ID_FRAME.ID_EXCHANGE_CODE_FRAME, null);
                }
                else if (onOpenUI != null)
                {
                    onOpenUI();
                }
                break;

            case GameETypes.Activity_RefreshActivity://刷新某个限时活动
                if (onRefreshUI != null)
                {
                    onRefreshUI((int)(args.args[0]));
                }
                break;
        }
    }
    #endregion

    //检测选择的活动是否是许愿树活动
    public bool CheckIsWishingTree(SingleActivity selAct)
    {
        // A null selection or an id without a row gives false, because ActivityType returns -2 in
        // that case.
        if (selAct != null && selAct.ActivityType == (int)LAT_TYPE.LAT_WISH)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The branches are tried in order and the first match wins. So id 1, the wishing tree, the DIY
    /// subtypes, gem conversion, group-buy, sign-in and global statistics all take priority over
    /// the gift-count fallback. A null selection does nothing and leaves m_SelectAc unchanged.
    /// </summary>
    public void ClickEnterActivity(SingleActivity selAct)
    {
        if (selAct == null)
            return;               
        MyActivityManager.m_SelectAc = selAct;   //选择活动
        if (selAct.m_nID == 1)
        {
            CommonUIManager.Instance.ShowUI(ID_FRAME.ID_LOGIN_PET_FRAME, null);
        }
        else if (selAct.ActivityType == (int)LAT_TYPE.LAT_WISH)//许愿树
        {
            CommonUIManager.Instance.ShowUI(ID_FRAME.ID_WISHING_TREE_FRAME, null);
        }
        else if (selAct.ActivityType == (int)LAT_TYPE.LAT_DIY && selAct.ActivitySubType == (int)LAT_DIY_SUBTYPE.LAT_QIU_QIU_LE)//球球乐
        {
            CommonUIManager.Instance.ShowUI(ID_FRAME.ID_MAKE_RICE_DUMPLING_FRAME, null);
        }
        else if (selAct.ActivityType == (int)LAT_TYPE.LAT_DIY && selAct.ActivitySubType == (int)LAT_DIY_SUBTYPE.LAT_EXCHANGE_BY_WORD)//兑换码
        {
            //兑换码兑换
            CommonUIManager.Instance.ShowUI(ID_FRAME.ID_WordEXCHANGE_FRAME, null);
        }
        else if (selAct.ActivityType == (int)LAT_TYPE.LAT_GEM_CONVERSION)//宝石兑换
        {
            // Two frames open together here, and Recheck is set after both.
            CommonUIManager.Instance.ShowUI(ID_FRAME.ID_GEM_CONVERSION_FRAME, null);
            CommonUIManager.Instance.ShowUI(ID_FRAME.ID_GEM_BAG_FRAME, null);
            CommonUIManager.Instance.Recheck = 11;//背包垫底
        }
        else if (selAct.IsGroupbuy == 1)//返利
        {
            CommonUIManager.Instance.ShowUI(ID_FRAME.ID_EXCHANGE_CODE_FRAME, null);

        }
        else if (selAct.ActivityType == (int)LAT_TYPE.LAT_SIGN_IN)//周年庆典签到
        {
            //周年庆典签到     
            DailyRegisterManager.MyManager.ApplyOpenDailyRegisterUI();
        }
        else if (selAct.ActivityType == (int)MobaMessage.LAT_TYPE.LAT_GLOBAL_STATISTICS_ACT)//所有人最大伤害统计
        {
            ShowActivityUI(selAct.OpenUI);
        }
        else if (selAct.GiftCount == 1)
        {
            // Exactly one real gift opens the single-pack screen. Zero gifts, the [-1] placeholder
            // case included, or several gifts fall to the multi-pack screen.
            CommonUIManager.Instance.ShowUI(ID_FRAME.ID_SINGLE_PACKS_FRAME, null);
        }
        else
        {
            CommonUIManager.Instance.ShowUI(ID_FRAME.ID_MULTI_PACKS_FRAME, null);
        }
    }

    /// <summary>
    /// Maps an AssistUIType value to a screen. Most values go through AssistGoTo, a few open frames
    /// directly, and values that match no case do nothing. (AssistUI_RefreshEQ is 16.)
    /// </summary>
    private void ShowActivityUI(int refrenceUI)
    {
        switch (refrenceUI)
        {
            case (int)AssistUIType.AssistUI_Peerage:  //爵位图标
                AssistantManager.MyAssistantManager.AssistGoTo(AssistUIType.AssistUI_Peerage, ID_FRAME.ID_NONE);
                break;
            case (int)AssistUIType.AssistUI_Trainning: //历练
                AssistantManager.MyAssistantManager.AssistGoTo(AssistUIType.AssistUI_Trainning, ID_FRAME.ID_NONE);
                break;
            case (int)AssistUIType.AssistUI_SoulUpdate:  //神魂
                AssistantManager.MyAssistantManager.AssistGoTo(AssistUIType.AssistUI_SoulUpdate, ID_FRAME.ID_NONE);
                break;
            case (int)AssistUIType.AssistUI_CatchSoul:  //炼神魂
                AssistantManager.MyAssistantManager.AssistGoTo(AssistUIType.AssistUI_CatchSoul, ID_FRAME.ID_NONE);
                break;
            case (int)AssistUIType.AssistUI_RefreshEQ:  //重铸
                AssistantManager.MyAssistantManager.AssistGoTo(AssistUIType.AssistUI_RefreshEQ, ID_FRAME.ID_NONE);
                break;
            case (int)AssistUIType.AssistUI_CombineStone:  //合成
                AssistantManager.MyAssistantManager.AssistGoTo(AssistUIType.AssistUI_CombineStone, ID_FRAME.ID_NONE);
                break;
            case (int)AssistUIType.AssistUI_Arena:   //竞技场
                AssistantManager.MyAssistantManager.AssistGoTo(AssistUIType.AssistUI_Arena, ID_FRAME.ID_NONE);
                break;
            case (int)AssistUIType.AssistUI_Mine:
                AssistantManager.MyAssistantManager.AssistGoTo(AssistUIType.AssistUI_Mine, ID_FRAME.ID_NONE);
                break;
            case (int)AssistUIType.AssistUI_Challenge:
                AssistantManager.MyAssistantManager.AssistGoTo(AssistUIType.AssistUI_Challenge, ID_FRAME.ID_NONE);
                break;
            case (int)AssistUIType.AssistUI_MutiManPlay:
                // OnMutiManCallBack is passed as the show callback and switches the frame to the
                // multi-player type.
                CommonUIManager.Instance.ShowUI(ID_FRAME.ID_FUBEN_FRAME, OnMutiManCallBack);
                break;
            case (int)AssistUIType.AssistUI_Payment:
                AssistantManager.MyAssistantManager.AssistGoTo(AssistUIType.AssistUI_Payment, ID_FRAME.ID_NONE);
                break;
            case (int)AssistUIType.AssistUI_Mall:
                AssistantManager.MyAssistantManager.AssistGoTo(AssistUIType.AssistUI_Mall, ID_FRAME.ID_NONE);
                break;
            case (int)AssistUIType.AssistUI_DemonSquare:
                AssistantManager.MyAssistantManager.AssistGoTo(AssistUIType.AssistUI_DemonSquare, ID_FRAME.ID_NONE);
                break;
            case (int)AssistUIType.AssistUI_Disenchant:
                AssistantManager.MyAssistantManager.AssistGoTo(AssistUIType.AssistUI_Disenchant, ID_FRAME.ID_NONE);
                break;
            case (int)AssistUIType.AssistUI_Action:
                AssistantManager.MyAssistantManager.AssistGoTo(AssistUIType.AssistUI_Action, ID_FRAME.ID_NONE);
                break;
            case (int)AssistUIType.AssistUI_Assistant:
                AssistantManager.MyAssistantManager.AssistGoTo(AssistUIType.AssistUI_Assistant, ID_FRAME.ID_NONE);
                break;
            case (int)AssistUIType.AssistUI_HeroCopy:
                AssistantManager.MyAssistantManager.AssistGoTo(AssistUIType.AssistUI_HeroCopy, ID_FRAME.ID_NONE);
                break;
            case (int)AssistUIType.AssistUI_Tort_Hotch:    //推推乐
                CommonUIManager.Instance.ShowUI(ID_FRAME.ID_TORTCHHOTCH_FRAME, null);
                break;
            case (int)AssistUIType.Assistu_WorldBoss:    //世界BOSS
                CommonUIManager.Instance.ShowUI(ID_FRAME.ID_WORLD_BOSS_DESC_FRAME, null);           
                break;
            case (int)AssistUIType.AssistUI_GemConcert://宝石合成
                AssistantManager.MyAssistantManager.AssistGoTo(AssistUIType.AssistUI_GemConcert, ID_FRAME.ID_NONE);
                break;
            case (int)AssistUIType.AssistUI_Exchange://兑换
                CommonUIManager.Instance.ShowUI(ID_FRAME.ID_EXCHAGE_FRAME);
                break;
            case (int)AssistUIType.AssistUI_Lottery://砸蛋
                CommonUIManager.Instance.ShowUI(ID_FRAME.ID_LOTTERY_FRAME);
                break;
            case (int)AssistUIType.AssistUI_Treasure://抢夺宝会
                CommonUIManager.Instance.ShowUI(ID_FRAME.ID_ROB_TREASURE_BOX_FRAME);
                break;
            case (int)AssistUIType.AssistUI_CrazyRankFrame://全队伍排名宝箱
                CommonUIManager.Instance.ShowUI(ID_FRAME.ID_TOTAL_RANK_FRAME);
                break;
            case (int)AssistUIType.AssistUI_Wing://翅膀界面
                CommonUIManager.Instance.ShowUI(ID_FRAME.ID_WING_FRAME);
                // The wing case also opens two frames and then sets Recheck to 16.
                CommonUIManager.Instance.ShowUI(ID_FRAME.ID_WING_STRENGTH_FRAME);
                CommonUIManager.Instance.Recheck = 16;//垫底界面
                break;
            default:
                break;
        }
    }

    private void OnShowMutiPlayerFubenCallBack()
    {
        FubenFrame frame = CommonUIManager.Instance.GetFrame(ID_FRAME.ID_FUBEN_FRAME) as FubenFrame;
        if (frame != null)
        {
            frame.SetType(FubenFrameType.Muti_MAN);
        }
    }

    private void OnMallFrame()
    {
        IFrame shop = CommonUIManager.Instance.GetFrame(ID_FRAME.ID_MALL_FRAME);
        shop.SetParam(1);
    }

    /// <summary>
    /// Does nothing if the frame is missing or is not a FubenFrame.
    /// </summary>
    private void OnMutiManCallBack()
    {
        FubenFrame frame = CommonUIManager.Instance.GetFrame(ID_FRAME.ID_FUBEN_FRAME) as FubenFrame;
        if (frame != null)
        {
            frame.SetType(FubenFrameType.Muti_MAN);
        }
    }
}
