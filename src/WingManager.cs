/*
 * Keeps the client-side state of the hero's wing: the wing ID stored on the role data, its level,
 * quality, upgrade chance and costs from WingConfig, and the feathers equipped in its sockets.
 * When the hero has no wing (ID <= 0), lookups use the first wing for the hero's class from
 * m_FirstWingID. Actions that change state (open UI, upgrade, replace a feather) only send a
 * NetLogic.WingOperate request. Local state changes through the m_nWingID setter and Equip, which
 * notify listeners and attribute callbacks. The instance is created lazily on first access, and
 * most members need Hero.MyHero.myRoleData to be loaded.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;


public class WingManager
{
    private static WingManager mInstance;
    public int curluckyVal = 0;                                                       //当前幸运值
    public bool m_bShow = true;
    public byte isdouble = 0;                                                            //当前是否双倍暴击
    /// <summary>
    /// Bit mask of the optional upgrade materials the player selected. In m_bIsCanUpgrade, bit i-1
    /// marks material index i. It is sent to the server cast to a byte, so only the low 8 bits are
    /// passed.
    /// </summary>
    public int m_nOtherItem;
    public delegate void voidDelgate();
    public delegate void boolDelgate(bool success);
    public voidDelgate onOpenUI;
    /// <summary>
    /// Invoked by the m_nWingID setter after the wing ID is stored and the model is refreshed.
    /// </summary>
    public voidDelgate onUpdateWing;
    /// <summary>
    /// Invoked by Replace(item, unequip) whenever the slot test passes.
    /// </summary>
    public voidDelgate OnFeatherReplace;
    public boolDelgate onWingReturn;
    public delegate void VoidDeleage();           //刷新角色
    public event VoidDeleage onRefreshDummy;   
  
    public static WingManager MyWingManager
    {
        get
        {
            CreateInstance();
            return mInstance;
        }
    }

    public static void CreateInstance()
    {
        if (mInstance == null)
        {
            mInstance = new WingManager();
        }
    }


    private bool m_bIsShowWing = false;
    /// <summary>
    /// Indexed by RoleType - 1, so RoleType must be 1..3; any other value throws
    /// IndexOutOfRangeException wherever the hero has no wing yet.
    /// </summary>
    private int[] m_FirstWingID = new int[] { 370100, 371100, 372100 };

    public WingManager()
	{
		Init();
	}

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
       
    }

    /// <summary>
    /// 主角对应翅膀
    /// </summary>
    public int m_nWingID
    {
        // Returns 0 while role data is not loaded, and callers treat 0 the same as having no wing
        // (<= 0).
        get
        {
            if (Hero.MyHero.myRoleData != null)
            {
                return Hero.MyHero.myRoleData.WingID;

            }

            return 0;
        }

        // Has no null check, so role data must exist; it stores the ID, rebuilds the player model,
        // then fires onUpdateWing in that order so listeners see the new model.
        set
        {
            Hero.MyHero.myRoleData.WingID = value;

            //刷新模型
            Hero.MyHero.RefreshPlayerModel();

            if (MyWingManager.onUpdateWing != null)
            {
                MyWingManager.onUpdateWing();
            }

        }
    }

    /// <summary>
    /// 是否显示了翅膀
    /// </summary>
    public bool IsShowWing
    {
        get
        {
            // Defaults to 1 when the key was never saved, so wings show by default; any stored
            // value other than 1 reads as hidden.
            int _nShowWing = PlayerPrefs.GetInt("IsShowWing", 1);

            if (_nShowWing == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        set
        {
            m_bIsShowWing = value;
            PlayerPrefs.SetInt("IsShowWing", value ? 1 : 0);
        }
    }

    /// <summary>
    /// 当前翅膀品质
    /// </summary>
    public int WingQuality
    {
        get
        {
            if (WingConfig.dic.ContainsKey(Hero.MyHero.myRoleData.WingID) == true)
            {
                return WingConfig.dic[Hero.MyHero.myRoleData.WingID].nQuality;
            }

            return 0;
        }
    }

    /// <summary>
    /// 当前翅膀等级
    /// </summary>
    public int WingLevel
    {
        get
        {
            // Returns 0 for no wing or an unconfigured ID.
            if (WingConfig.dic.ContainsKey(m_nWingID) == true)
            {
                return WingConfig.dic[m_nWingID].nUpgradeLevel;
            }
            return 0;
        }
    }

    /// <summary>
    /// Same lookup as WingLevel but for any wing ID; returns 0 when the ID has no config row.
    /// </summary>
    public int GetWingLevel(int nWingID)
    {
        if (WingConfig.dic.ContainsKey(nWingID) == true)
        {
            return WingConfig.dic[nWingID].nUpgradeLevel;
        }
        return 0;
    }

    /// <summary>
    /// 当前翅膀名
    /// </summary>
    public string WingName
    {
        // The name is read from the item table, using the wing ID as the item ID; the result is
        // null when the wing has no WingConfig row.
        get
        {
            if (WingConfig.dic.ContainsKey(m_nWingID) == true)
            {
                return itemconfig.dic[m_nWingID].name;
            }
            return null;
        }
    }

    /// <summary>
    /// 当前翅膀强化几率
    /// </summary>
    public int WingChance
    {
        get
        {
            if (WingConfig.dic.ContainsKey(m_nWingID) == true)
            {
                int _nNeedvalue = 0;
                // Scans all running activities for type 13 with the Wing subtype. When several
                // match, the last one's nParam[0] replaces the earlier ones; the bonuses are not
                // summed.
                foreach (SingleActivity _item in ActivityManager.MyActivityManager.m_Activities)
                {
                    if (ActivityConfig.dic.ContainsKey(_item.m_nID) == true && ActivityConfig.dic[_item.m_nID].nType == 13 && ActivityConfig.dic[_item.m_nID].nSubType == (int)ActivitySubType.Wing)
                    {
                        _nNeedvalue = ActivityConfig.dic[_item.m_nID].nParam[0];
                    }
                }
                // Adds the activity bonus to the configured chance and caps the total at 100. For
                // example, 85 + 20 = 105 gives 100, while 60 + 10 gives 70.
                return WingConfig.dic[m_nWingID].nUpgradeChanceShow + _nNeedvalue >= 100 ? 100 : WingConfig.dic[m_nWingID].nUpgradeChanceShow + _nNeedvalue;
            }
            return 0;
        }
    }

    /// <summary>
    /// 当前强化银币消耗
    /// </summary>
    public int WingCostGold
    {
        get
        {
            if (WingConfig.dic.ContainsKey(m_nWingID) == true)
            {
                return WingConfig.dic[m_nWingID].nUpgradeGold;
            }
            return 0;
        }
    }

    /// <summary>
    /// 等级是否开启
    /// </summary>
    public bool m_bIsOpen
    {
        get
        {
            if (Hero.MyHero.myRoleData != null)
            {
                // False while role data is missing; otherwise compares the hero level with the
                // configured wing opening level.
                return Hero.MyHero.myRoleData.Level >= (int)SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_WingOpenLv, 0);
            }
            return false;
        }

    }

    /// <summary>
    /// 返回当前翅膀的下一级翅膀物品
    /// </summary>
    public InvGameItem WingNextLv(ref int lv)
    {
        if (Hero.MyHero.myRoleData == null)
        {
            return null;
        }

        int _nWingItemID = 0;
        lv = 0;

        InvGameItem _RetItem = null;

        if (m_nWingID <= 0)     //没有翅膀
        {
            _nWingItemID = m_FirstWingID[Hero.MyHero.myRoleData.RoleType - 1];
            _RetItem = InvGameItem.createNewItem(_nWingItemID, 1, 0);
            // Attaches the stats of the same target wing, which WingNextAttr resolves the same
            // way.
            _RetItem.m_ExAttr = WingNextAttr();
        }
        else if (WingConfig.dic.ContainsKey(m_nWingID) == true)
        {
            _nWingItemID = WingConfig.dic[m_nWingID].nNextItem;
            if (_nWingItemID > 0)
            {
                // The next item must have its own WingConfig row, or this indexer throws.
                lv = WingConfig.dic[_nWingItemID].nUpgradeLevel;
                _RetItem = InvGameItem.createNewItem(_nWingItemID, 1, 0);			//需要加属性
                _RetItem.m_ExAttr = WingNextAttr();
            }
        }

        return _RetItem;
    }

    /// <summary>
    /// 返回翅膀附加的属性
    /// </summary>
    public List<ExtraAttr> WingAttr()
    {
        // Pairs AttrType[i] with AttrNum[i]; the loop is bounded by AttrNum, so AttrType must be
        // at least as long. Returns an empty list when the wing is unconfigured.
        List<ExtraAttr> _retAttr = new List<ExtraAttr>();
        if (WingConfig.dic.ContainsKey(m_nWingID) == true)
        {
            for (int i = 0; i < WingConfig.dic[m_nWingID].AttrNum.Length; ++i)
            {
                ExtraAttr _item = new ExtraAttr();
                int nIndex = WingConfig.dic[m_nWingID].AttrType[i];
                _item.m_Index = (ItemAddAttr)nIndex;
                _item.m_Attr = WingConfig.dic[m_nWingID].AttrNum[i];
                _retAttr.Add(_item);
            }
        }

        return _retAttr;
    }

    /// <summary>
    /// 指定翅膀的属性
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public List<ExtraAttr> WingAttr(int id)
    {
        // Same pairing as WingAttr() for an arbitrary wing ID; empty list for unknown IDs.
        List<ExtraAttr> _retAttr = new List<ExtraAttr>();
        if (WingConfig.dic.ContainsKey(id) == true)
        {
            for (int i = 0; i < WingConfig.dic[id].AttrNum.Length; ++i)
            {
                ExtraAttr _item = new ExtraAttr();
                int nIndex = WingConfig.dic[id].AttrType[i];
                _item.m_Index = (ItemAddAttr)nIndex;
                _item.m_Attr = WingConfig.dic[id].AttrNum[i];
                _retAttr.Add(_item);
            }
        }

        return _retAttr;
    }

    /// <summary>
    /// 返回翅膀强化后的属性
    /// </summary>
    /// <returns></returns>
    public List<ExtraAttr> WingNextAttr()
    {
        // Resolves the target wing like WingNextLv: the first class wing if there is none, else
        // nNextItem. The result is an empty list when that ID is 0, -1 or has no config row.
        int _nWingItemID = 0;

        if (m_nWingID <= 0)     //没有翅膀
        {
            _nWingItemID = m_FirstWingID[Hero.MyHero.myRoleData.RoleType - 1];
        }
        else if (WingConfig.dic.ContainsKey(m_nWingID) == true)
        {
            _nWingItemID = WingConfig.dic[m_nWingID].nNextItem;
        }

        List<ExtraAttr> _retAttr = new List<ExtraAttr>();
        if (WingConfig.dic.ContainsKey(_nWingItemID) == true)
        {
            int id = _nWingItemID;
            if (WingConfig.dic.ContainsKey(id) == true)
            {
                for (int i = 0; i < WingConfig.dic[id].AttrNum.Length; ++i)
                {
                    ExtraAttr _item = new ExtraAttr();
                    int nIndex = WingConfig.dic[id].AttrType[i];
                    _item.m_Index = (ItemAddAttr)nIndex;
                    _item.m_Attr = WingConfig.dic[id].AttrNum[i];
                    _retAttr.Add(_item);
                }
            }
        }

        return _retAttr;

    }

    /// <summary>
    /// 所需的材料数量
    /// </summary>
    public int WingNeedItemCount
    {
        get
        {
            // Slot 0 is the wing's own upgrade item, followed by one slot per GameDefine_WingsItem
            // entry; three entries give 4 slots.
            return GameDefine.dic[(int)GameDefineNum.GameDefine_WingsItem].Num.Length + 1;
        }
    }

    /// <summary>
    /// 返回升级所需物品
    /// </summary>
    public InvGameItem WingNeedItem(int index)
    {
        // Returns null when role data is missing or the current wing (or first class wing) has no
        // config row.
        if (Hero.MyHero.myRoleData == null)
        {
            return null;
        }

        int _nWingItemID = 0;

        if (m_nWingID <= 0)     //没有翅膀
        {
            _nWingItemID = m_FirstWingID[Hero.MyHero.myRoleData.RoleType - 1];
        }
        else
        {
            _nWingItemID = m_nWingID;
        }

        InvGameItem _RetItem = null;
        if (WingConfig.dic.ContainsKey(_nWingItemID) == true)
        {
            if (index == 0)
            {
                // Index 0 is the per-wing upgrade item. Index k > 0 maps to the WingsItem
                // coefficient at k - 1.
                _RetItem = InvGameItem.createNewItem((int)WingConfig.dic[_nWingItemID].UpgradeItem, (int)1, 0);
            }
            else
            {
                //需要的翎羽不会随着羽化次数升级而变化
                _RetItem = InvGameItem.createNewItem((int)SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_WingsItem, index - 1), (int)1, 0);
            }
        }

        return _RetItem;
    }


    public int WingNeedItemStoreID(int index)
    {
        int _nWingItemID = 0;

        if (m_nWingID <= 0)     //没有翅膀
        {
            _nWingItemID = m_FirstWingID[Hero.MyHero.myRoleData.RoleType - 1];
        }
        else
        {
            _nWingItemID = m_nWingID;
        }

        int _nRetItemID = -1;
        if (WingConfig.dic.ContainsKey(_nWingItemID) == true)
        {
            // Index must lie within UpgradeItemBuyID; returns -1 when the wing is unconfigured.
            _nRetItemID = (int)WingConfig.dic[_nWingItemID].UpgradeItemBuyID[index];
        }

        return _nRetItemID;

    }

    /// <summary>
    /// 获取升级时需要的物品数量
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public int WingNeedItemNum(int index)
    {
        if (Hero.MyHero.myRoleData == null)
        {
            return 0;
        }

        int _nWingItemID = 0;

        if (m_nWingID <= 0)     //没有翅膀
        {
            _nWingItemID = m_FirstWingID[Hero.MyHero.myRoleData.RoleType - 1];
        }
        else
        {
            _nWingItemID = m_nWingID;
        }

        int nNumber = 0;
        if (WingConfig.dic.ContainsKey(_nWingItemID) == true)
        {
            if (index == 0)
            {
                // Index 0 uses the main upgrade item count and index 1 uses nOtherItemNum; returns
                // 0 when role data or config is missing.
                nNumber = (int)WingConfig.dic[_nWingItemID].UpgradeItemNum;
            }
            else if (index == 1)
            {
                nNumber = (int)WingConfig.dic[_nWingItemID].nOtherItemNum;

            }
            else
            {
                nNumber = 1;  //其他强化材料，每种只要一个
            }
        }
        return nNumber;
    }

    /// <summary>
    /// 获取升级时需要的物品数量In包裹
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public int WingNeedItemNumInPack(int index)
    {
        if (Hero.MyHero.myRoleData == null)
        {
            return 0;
        }

        int _nWingItemID = 0;

        if (m_nWingID <= 0)     //没有翅膀
        {
            _nWingItemID = m_FirstWingID[Hero.MyHero.myRoleData.RoleType - 1];
        }
        else
        {
            _nWingItemID = m_nWingID;
        }

        if (WingConfig.dic.ContainsKey(_nWingItemID) == true)
        {
            int _nItemid = -1;
            if (index == 0)
            {
                _nItemid = (int)WingConfig.dic[_nWingItemID].UpgradeItem;
                // The main upgrade item is counted in the feather pack. Accessing
                // m_HeroFeatherPack creates that pack on first use.
                return m_HeroFeatherPack.CountItemNum(_nItemid);
            }
            else
            {
                _nItemid = (int)SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_WingsItem, index - 1);
                // Optional materials are counted in the normal backpack instead.
                return Hero.MyHero.HeroBackpack.CountItemNum(_nItemid);
            }
        }

        return 0;
    }

    public int OtherItemChance
    {
        get
        {
            int _nValue = 0;

            // Bit i selects WingsItem coefficient i, and each selected item adds its EffectTime.
            // For example, m_nOtherItem = 5 (bits 0 and 2) sums entries 0 and 2.
            for (int i = 0; i < WingNeedItemCount; ++i)
            {
                if (((m_nOtherItem >> i) & 1) == 1)
                {
                    int _nItemid = (int)SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_WingsItem, i);
                    if (itemconfig.dic.ContainsKey(_nItemid) == true)
                    {
                        _nValue += itemconfig.dic[_nItemid].EffectTime;
                    }
                }
            }

            return _nValue;

        }
    }

    public int GetAttrData(ItemAddAttr nIndex)
    {
        int nRet = 0;

        // Sums every entry of the current wing that has the requested attribute; 0 when none match
        // or the wing is unconfigured.
        List<ExtraAttr> _ExAttr = WingAttr();
        if (_ExAttr == null)
        {
            return nRet;
        }

        foreach (ExtraAttr item in _ExAttr)
        {
            if (item.m_Index == nIndex)
            {
                nRet += item.m_Attr;
            }
        }

        return nRet;
    }


    /// <summary>
    /// 发起打开界面请求
    /// </summary>
    public void ApplyOpenWingUI()
    {
        if ( Game.Instance.NetWorkOk() == true)
        {
            // The WingShow request carries placeholder values for the mask, slot and UID.
            NetLogic.Instance.WingOperate((byte)WingType.WingShow, 0, -1, -1, false);
        }

    }

    /// <summary>
    /// Checks gold, then max level, then materials, and stops at the first failure. Each failure
    /// shows a floating message, so reading this property has a UI side effect.
    /// </summary>
    public bool m_bIsCanUpgrade
    {
        get
        {
            if (Hero.MyHero.Gold < WingCostGold)
            {
                UIFontEffectManager.AddFontEffect("NotEnoughMoney", null);
                return false;
            }

            if (WingConfig.dic.ContainsKey(m_nWingID) == true && (int)WingConfig.dic[m_nWingID].nNextItem == -1)
            {
                UIFontEffectManager.AddFontEffect("MAXWING", null);
                return false;
            }

            for (int i = 0; i < WingNeedItemCount; ++i)
            {
                // Material 0 is always required. Index i > 0 is checked only when bit i-1 of
                // m_nOtherItem is set; for example, a mask of 2 checks index 2.
                if (i == 0 || (i > 0 && ((m_nOtherItem) >> (i-1) & 1) == 1))
                {
                    if (WingNeedItemNum(i) > WingNeedItemNumInPack(i))
                    {

                        InvGameItem _item = WingNeedItem(i);
                        string[] param = new string[1];
                        // The item name is localized and wrapped in the item's color tags for the
                        // message.
                        param[0] = "[" + _item.ItemColorHex + "]" + Localization.instance.Get(_item.name) + "[-]";
                        UIFontEffectManager.AddFontEffect("NotEnoughMaterial", param);

                        return false;
                    }
                }
            }
            return true;
        }
    }

    /// <summary>
    /// 发起羽化请求
    /// </summary>
    public void ApplyUpgradeWing()
    {

        // Only the max-level condition is rechecked here; gold and materials are not.
        if (WingConfig.dic.ContainsKey(m_nWingID) == true && (int)WingConfig.dic[m_nWingID].nNextItem == -1)
        {
            UIFontEffectManager.AddFontEffect("MAXWING", null);
            return;
        }

        if (Game.Instance.NetWorkOk() == true)
        {
            // The selected optional materials travel as the byte-cast mask.
            NetLogic.Instance.WingOperate((byte)WingType.WingUpgrade, (byte)m_nOtherItem, -1, -1, false);
        }
    }

    /// <summary>
    /// 羽化背包
    /// </summary>
    public HeroBasePack m_HeroFeatherPack
    {
        get
        {
            // Built lazily as a 4x5 pack over the role's feather list, and wired to
            // GetFeatherByUID so the pack resolves UIDs against m_Feathers. Requires role data.
            if (Hero.MyHero.HeroFeatherPack == null)
            {
                Hero.MyHero.HeroFeatherPack = new HeroBasePack(HeroBasePack.BackpackType.WingPack, 4, 5, Hero.MyHero.myRoleData.m_Feathers);
                Hero.MyHero.HeroFeatherPack.mGetItemByUID += new HeroBasePack.GetItemByUID(GetFeatherByUID);
            }

            return Hero.MyHero.HeroFeatherPack;
        }
    }

    /// <summary>
    /// 获取装备翎羽信息
    /// </summary>
    public List<InvGameItem> m_Feathers
    {
        get { return Hero.MyHero.myRoleData.m_Feathers; }
        set
        {
            Hero.MyHero.myRoleData.m_Feathers = value;
        }
    }

    /// <summary>
    /// 获取装备信息
    /// </summary>
    public InvGameItem[] equippedFeathers
    {
        get
        {
            if (Hero.MyHero.myRoleData != null)
            {
                return Hero.MyHero.myRoleData.EquippedFeathers;
            }

            return null;
        }
    }

    /// <summary>
    /// 获取指定羽化武器
    /// </summary>
    /// <param name="uID"></param>
    /// <returns></returns>
    public InvGameItem GetFeatherByUID(int uID)
    {
        // Linear scan that skips null entries; returns the first feather with a matching UID, or
        // null.
        foreach (InvGameItem item in Hero.MyHero.myRoleData.m_Feathers)
        {
            if (item == null)
            {

            }
            else if (item.ItemUID == uID)
            {
                return item;
            }
        }
        return null;

    }

    /// <summary>
    /// 判断是否装备了指定GUID的物品
    /// </summary>
    /// <param name="uID"></param>
    /// <returns></returns>
    public InvGameItem GetEquipedFeatherByGUID(int uID)
    {
        // Checks only the equipped array, skipping empty slots; null means the UID is not
        // equipped.
        foreach (InvGameItem item in equippedFeathers)
        {
            if (item == null)
                continue;
            if (item.ItemUID == uID)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// 测试是否能佩戴，不能佩戴的，做界面提示
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public bool TestToEquipFeather(InvGameItem item)
    {
        // A feather's slot is its EQslot, which must be below the wing's socket count.
        if (this.IsSlotOpen((int)item.baseItem.EQslot))
        {
            return true;
        }
        else
        {
            UIFontEffectManager.AddFontEffect("WingSlotNotOpen", null);
            return false;
        }
    }

    /// <summary>
    /// 替换法术锚点
    /// </summary>
    /// <param name="item"></param>
    /// <param name="unequip"></param>
    /// <returns></returns>
    public bool Replace(InvGameItem item, bool unequip = true)
    {
        if (!TestToEquipFeather(item))
        {
            return false;
        }
        if (equippedFeathers == null)
        {
            UTools.__LogInfo("InvEquipment Error equippedFeathers == null");
        }
        if (!unequip)
        {
            this.Replace((int)item.baseItem.EQslot, item, false);
        }
        else
        {
            this.Replace((int)item.baseItem.EQslot, null, false);
        }

        if (OnFeatherReplace != null)
        {
            OnFeatherReplace();
        }
        return true;

    }

    /// <summary>
    /// 将物品替换成新物品或者替换为NULL
    /// </summary>
    /// <param name="slot"></param>
    /// <param name="item"></param>
    /// <returns>返回替换下的trash</returns>
    public InvGameItem Replace(int slot, InvGameItem item, bool bDrag)
    {
        if (equippedFeathers == null)
        {
            UTools.__LogInfo("InvEquipment Error equippedSouls == null");
        }

        // The previous occupant is returned so the caller can treat it as the removed item.
        InvGameItem trash = equippedFeathers[slot];

        // Equipping onto an occupied slot is refused with a message and a null return; the slot
        // must be cleared first.
        if (trash != null && item != null)
        {
            UIFontEffectManager.AddFontEffect("EquippedFeather", null);
            return null;
        }
        // A request is sent only in network mode, while connected, and when not dragging. This
        // method never writes equippedFeathers; only Equip changes the local array.
        if (Game.Instance.m_GameMode == GameMode.MODE_NET && Game.Instance.Connected && !bDrag)
        {
            if (item == null)
            {
                // Unequip sends the slot with UID 0; equip sends the item's EQslot and UID with
                // the flag set.
                NetLogic.Instance.WingOperate((byte)WingType.WingReplace, 0, slot, 0, false);
            }
            else
            {
                NetLogic.Instance.WingOperate((byte)WingType.WingReplace, 0, (int)item.baseItem.EQslot, (int)item.ItemUID, true);
            }
        }
        return trash;
    }

    /// <summary>
    /// 装备
    /// </summary>
    /// <param name="item">装备到身上的物体</param>
    /// <param name="unequipSlot">卸载指定的装备</param>
    public void Equip(InvGameItem item, int unequipSlot = -1)
    {
        int _slot = 0;
        if (item != null)
        {

            _slot = (int)item.baseItem.EQslot;
        }
        if (unequipSlot != -1)
        {
            _slot = unequipSlot;
        }
        if (equippedFeathers[_slot] != null)
        {
            // The old feather's stat callbacks are removed before the overwrite, so its attributes
            // stop counting and are not applied twice.
            Hero.MyHero.AttrData.onBaseAttrCallback -= equippedFeathers[_slot].GetBaseAttrData;
            Hero.MyHero.AttrData.onAttrCallback -= equippedFeathers[_slot].GetAttrData;
        }
        equippedFeathers[_slot] = item;
        if (item != null)
        {
            // The new feather's callbacks are hooked into the hero's attribute totals.
            Hero.MyHero.AttrData.onBaseAttrCallback += equippedFeathers[_slot].GetBaseAttrData;
            Hero.MyHero.AttrData.onAttrCallback += equippedFeathers[_slot].GetAttrData;
        }

        Game.Instance.AddNewEvent(GameETypes.RefreshMainFrameAttr, null);//武器锻造模块中使用，需要在初始化的时刷新信息
    }

    /// <summary>
    /// 该位置是否开放
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public bool IsSlotOpen(int index)
    {
        if (WingConfig.dic.ContainsKey(m_nWingID) == true)
        {
            int _number = WingConfig.dic[m_nWingID].nSocketNum;

            // Slots 0..nSocketNum-1 are open; nSocketNum 3 opens 0, 1 and 2 and closes 3. With no
            // configured wing, every slot is closed.
            if (index <= _number - 1)
            {
                return true;
            }

        }

        return false;
    }

    /// <summary>
    /// 是否需要强化提示自己插槽未开启
    /// </summary>
    /// <returns></returns>
    public bool IsNeedSlotOpenTip()
    {
        if (WingConfig.dic.ContainsKey(m_nWingID) == true)
        {
            int _number = WingConfig.dic[m_nWingID].nSocketNum;

            // Finds the predecessor tiers (wings whose nNextItem is the current wing). It returns
            // true if the current wing has more sockets than one of them, for example 3 versus 2,
            // meaning the last upgrade opened a slot.
            foreach (int id in WingConfig.dic.Keys)
            {
                if (WingConfig.dic[id].nNextItem == m_nWingID)
                {
                    int _number2 = WingConfig.dic[id].nSocketNum;
                    if (_number > _number2)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// 是否开启未开启返回描述
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public string SlotOpenDesc(int index)
    {
        if (!this.IsSlotOpen(index))
        {
            // The localization key is the prefix plus the index, for example index 2 gives
            // "FeatherNotOpen2". An open slot returns null.
            string _Falg = "FeatherNotOpen" + index;
            return Localization.instance.Get(_Falg);
        }
        return null;
    }




}
