/*
 * Models one inventory item as a reference to its ItemBase template plus per-item state: count,
 * upgrade level, rolled bonus attributes, socketed gems, and any attached soul stone, seal, gem or
 * pet skill data. createNewItem builds locally generated items. It draws a UID from the hero's
 * counter and rolls random stats. NetCreateNewItem rebuilds items the server already identified,
 * and AddItemToPack then routes either kind to the pack that matches its type. Attribute queries
 * combine several sources: the base tables indexed by upgrade level, the per-slot soul multipliers
 * read from Hero.MyHero's role data, and the rolled, gem, soul, pet and socket bonuses.
 * CompareEquip uses those queries to diff this item against the equipped one. Nearly every member
 * dereferences baseItem and reads static config dictionaries without checks, so the template must
 * be set and those tables loaded first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

using Hashtable = ExitGames.Client.Photon.Hashtable;

//这个类包含了一个物品的完整信息，在游戏的很多地方都有应用
[System.Serializable]
public class InvGameItem
{
	// Does this item have different attributes from base item?
	public bool isSameAttr = false;

    /// <summary>
    /// Bonus this item carries when it is itself a gem. Both factory methods fill it from
    /// InlaidStones. When this item sits in another item's sockets, the host's GetAttrData also
    /// adds it.
    /// </summary>
    private GemAttr m_GemAttr;
    /// <summary>
    /// Gems inlaid in this item, one entry per socket; a null entry is an empty socket. Sized from
    /// quality by the constructor and ItemSocketGenerate. It stays null for soul stones, seals,
    /// gems and Neck, Ring or Medal slots.
    /// </summary>
    private InvGameItem[] m_Socket;
    /// <summary>
    /// Per-socket state, parallel to m_Socket. ItemSocketGenerate sets every entry to -1, and
    /// m_CurSocketNum counts only entries of 0 or more.
    /// </summary>
    public int[] mSocketState;
    private SoulStone m_SoulStone;
    private SinglePetSkill m_PetSkill;
    private SealAttr m_SealAttr;
    [SerializeField]
    private int mUID;
    /// <summary>
    /// Template record that supplies type, slot, quality, limits and the per-level stat tables;
    /// most members read it without a null check.
    /// </summary>
    private ItemBase mBaseItem;
    /// <summary>
    /// Stack count. The id-taking constructors set it to 1, and createNewItem then overwrites it
    /// with the requested count.
    /// </summary>
    public int m_ItemNum;
    public DateTime? m_EndTime;
    public bool m_bOthers;
    /// <summary>
    /// Rolled extra attributes that GetAttrData sums. Seal attributes are kept at fixed positions 0
    /// to 2 by createSealAttr.
    /// </summary>
    private List<ExtraAttr> m_ExtraAttr = new List<ExtraAttr>();
    private int[] m_addAttr = new int[3];
    /// <summary>
    /// Candidate attribute set kept apart from m_ExtraAttr. createTempExtraAttr fills it, and
    /// KeepTempExAttr empties it.
    /// </summary>
    private List<ExtraAttr> m_TempExtraAttr = new List<ExtraAttr>();
    /// <summary>
    /// Attack and HP bonuses rolled once by the (int, ItemBase) constructor. GetAttrData adds them
    /// like any other extra attribute.
    /// </summary>
    private List<ExtraAttr> m_BaseRandomAttr = new List<ExtraAttr>();
    /// <summary>
    /// Upgrade level, held in a SAFEINT and reached through m_nItemUpgradeLevel. It indexes the
    /// base and strengthen tables directly, so it must stay below those tables' lengths.
    /// </summary>
    private SAFEINT m_ItemUpgradeLevel = new SAFEINT(0);
    /// <summary>
    /// The active, unexpired and equipped flags, held in SAFEBOOL wrappers. Fashion and orange
    /// feather items yield base stats only when the relevant flags are true.
    /// </summary>
    private SAFEBOOL m_Active = new SAFEBOOL(false);
    private SAFEBOOL m_Unexpired = new SAFEBOOL(false);
    private SAFEBOOL m_Equipped = new SAFEBOOL(false);

    /// <summary>
    /// Leaves mBaseItem null and only allocates m_EquipProperty, so baseItem must be assigned
    /// before any attribute, colour or socket member is used.
    /// </summary>
    public InvGameItem() 
    {
        m_EquipProperty = new Dictionary<int, int>();
    }

    /// <summary>
    /// Sets the UID and a count of 1 but no template, so baseItem must still be assigned before
    /// use.
    /// </summary>
    public InvGameItem(int id)
    {
        mUID = id;
        m_ItemNum = 1;

        m_EquipProperty = new Dictionary<int, int>();
    }

    /// <summary>
    /// Used by NetCreateNewItem. Takes the server guid and the template, rolls no random attributes
    /// and builds no socket array.
    /// </summary>
    public InvGameItem(ItemBase item, int nGuid)
    {
        mUID = nGuid;
        mBaseItem = item;

        m_EquipProperty = new Dictionary<int, int>();
    }

    /// <summary>
    /// Full local constructor. It stores the UID and template, rolls the base attack and HP bonuses
    /// into m_BaseRandomAttr, and sizes the socket array from quality.
    /// </summary>
    public InvGameItem(int id, ItemBase bi)
    {
        mUID          = id;
        mBaseItem     = bi;
        m_ItemNum     = 1;

        m_EquipProperty = new Dictionary<int, int>();

		//物品攻击和生命额外属性随机
		{
			// Attack is rolled only when both bounds are nonzero. nVal is a fifth of the range,
			// and the loop assigns the first fifth the roll fits under. Example: min 10 and max 60
			// give nVal 10; a roll of 34 fails the 20 and 30 limits but passes 40, so the quality
			// is 2. The last fifth also takes the rolls that the truncated fifths leave above it.
			if (mBaseItem.ExtraAtkMax != 0 && mBaseItem.ExtraAtkMin != 0)
			{
				ExtraAttr exattr = new ExtraAttr();
				exattr.m_Index = ItemAddAttr.ItemAttr_Attack;
				exattr.m_Attr = UnityEngine.Random.Range((int)mBaseItem.ExtraAtkMin, (int)mBaseItem.ExtraAtkMax);
				int nVal = (((int)mBaseItem.ExtraAtkMax) - ((int)mBaseItem.ExtraAtkMin)) / 5;
				for (int i=0; i<5; ++i)
				{
					if (exattr.m_Attr <= (int)mBaseItem.ExtraAtkMin + nVal * (i+1) || i == 4)
					{
						exattr.m_nQuality = i;
						break;
					}
				}

				// A roll equal to the maximum is placed in quality 5, one step above the five
				// bands the loop can assign.
				if (exattr.m_Attr == (int)mBaseItem.ExtraAtkMax)
				{
					exattr.m_nQuality = 5;
				}

				// Zero rolls are not stored, so m_BaseRandomAttr holds only nonzero bonuses.
				if (exattr.m_Attr != 0)
				{
					m_BaseRandomAttr.Add(exattr);
				}
			}

			// HP uses the same five-band quality rule as attack, applied to ExtraHPMin and
			// ExtraHPMax.
			if (mBaseItem.ExtraHPMin != 0 && mBaseItem.ExtraHPMax != 0)
			{
				ExtraAttr exattr = new ExtraAttr();
				exattr.m_Index = ItemAddAttr.ItemAttr_HP;
				exattr.m_Attr = UnityEngine.Random.Range((int)mBaseItem.ExtraHPMin, (int)mBaseItem.ExtraHPMax);
				int nVal = (((int)mBaseItem.ExtraHPMax) - ((int)mBaseItem.ExtraHPMin)) / 5;
				for (int i=0; i<5; ++i)
				{
					if (exattr.m_Attr <= (int)mBaseItem.ExtraHPMin + nVal * (i+1) || i == 4)
					{
						exattr.m_nQuality = i;
						break;
					}
				}

				if (exattr.m_Attr == (int)mBaseItem.ExtraHPMax)
				{
					exattr.m_nQuality = 5;
				}

				if (exattr.m_Attr != 0)
				{
					m_BaseRandomAttr.Add(exattr);
				}
			}
		}

        // Soul stones, seals, plain gems and Neck, Ring or Medal slots get no socket array, and
        // m_Socket stays null for them.
        if (baseItem.type != ItemBase.Type.E_ITEM_SOUL && baseItem.type != ItemBase.Type.E_ITEM_SEAL
            && baseItem.type != ItemBase.Type.E_ITEM_GEM && mBaseItem.slot != ItemBase.Slot.Neck 
            && mBaseItem.slot != ItemBase.Slot.Ring && mBaseItem.slot != ItemBase.Slot.Medal)
        {
            int nNum = 0;
            // Quality 1 gives 2 sockets, 2 gives 3, 3 gives 4, and 4 to 6 give 5; any other
            // quality gives an empty array.
            switch ((int)baseItem.quality)
            {
                case 1:
                    nNum = 2;
                    break;
                case 2:
                    nNum = 3;
                    break;
                case 3:
                    nNum = 4;
                    break;
                case 4:
                case 5:
                case 6:
                    nNum = 5;
                    break;
                default:
                    nNum = 0;
                    break;
            }

            // Only m_Socket is sized here. mSocketState stays null until ItemSocketGenerate or
            // ItemSocketGenerate_ForShow runs, and m_CurSocketNum reports 0 in that state.
            m_Socket = new InvGameItem[nNum];
            for (int i = 0; i < m_Socket.Length; ++i)
            {
                m_Socket[i] = null;
            }
        }
    }

	/// <summary>
	/// Pre-increments the hero's NewItemUNIID and returns the new value. Every call consumes an id,
	/// and Hero.MyHero must exist.
	/// </summary>
	public static int GetItemUID()
	{
		return ++Hero.MyHero.myRoleData.NewItemUNIID;
	}


    /// <summary>
    /// Builds a locally generated item from a template id and returns null when the template is
    /// unknown, there is no hero, or a pet skill has no config. Type-specific data is attached
    /// after the full constructor has rolled base bonuses and sockets. Count and upgrade level are
    /// applied last.
    /// </summary>
    public static InvGameItem createNewItem(int nBaseITemID, int nItemNum=1, int nItemUpgradeLevel=0)
    {
		ItemBase baseitem = GameConfig.Instance.ItemDatabase.FindItemByID(nBaseITemID);

        if (baseitem != null)
        {
            // Checked before GetItemUID, which dereferences Hero.MyHero.
            if(Hero.MyHero == null)
            {
                return null;
            }

            InvGameItem gameitem = new InvGameItem( GetItemUID(), baseitem );

			if (baseitem.type == ItemBase.Type.E_ITEM_SOUL)
            {
                gameitem.m_SoulStone = new SoulStone();
                // SoulStoneAttr.dic is indexed directly, so a soul item id missing from it throws
                // KeyNotFoundException. A new soul stone starts at level 1 with 0 experience.
                gameitem.m_SoulStone.m_SoulAttr = SoulStoneAttr.dic[nBaseITemID];
                gameitem.m_SoulStone.m_nExp     = 0;
                gameitem.m_SoulStone.m_nLevel   = 1;
            }

            if (baseitem.type == ItemBase.Type.E_ITEM_SEAL)
            {
                // m_SealAttr must exist before createSealAttr runs, because that method writes
                // m_nThisMin into it. The first seal attribute is rolled at index 0, and its
                // maximum, or -1, is stored in m_nMax[0].
                gameitem.m_SealAttr = new SealAttr();
                gameitem.m_SealAttr.m_nMax[0] = gameitem.createSealAttr(0);
            }

            if (baseitem.type == ItemBase.Type.E_ITEM_GEM || 
				baseitem.type == ItemBase.Type.E_ITEM_GEM_ORANGE)
            {
                gameitem.m_GemAttr = new GemAttr();
                // The attribute type and base value both come from InlaidStones, keyed by the
                // template uid, and the type is cast straight to ItemAddAttr.
                int nType = (int)InlaidStones.dic[baseitem.uid].AttrType;
                gameitem.m_GemAttr.m_Index = (ItemAddAttr)nType;
                gameitem.m_GemAttr.m_Attr = InlaidStones.dic[baseitem.uid].BaseNum;
            }
            
            if( baseitem.type == ItemBase.Type.E_ITEM_PETSKILL )
            {
                // A pet-skill item without a PetSkill entry yields null, but GetItemUID has
                // already advanced the hero's counter by then.
                if (PetSkill.dic.ContainsKey(nBaseITemID))
                {
                    gameitem.m_PetSkill = new SinglePetSkill();
                    gameitem.m_PetSkill.m_SkillConfig = PetSkill.dic[nBaseITemID];
                }
                else
                {
                    return null;
                }
            }

            gameitem.m_ItemNum = nItemNum;
            // Goes through the SAFEINT wrapper. The value is not range-checked here, yet later
            // lookups use it as an array index.
            gameitem.m_nItemUpgradeLevel = nItemUpgradeLevel;

            return gameitem;
        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// Routes an item to the pack that owns its type: soul stones, seals, feathers and orange gems,
    /// and pet skills each have their own pack. Everything else goes to the main backpack. Only the
    /// backpack branch has an overflow path.
    /// </summary>
    public static bool AddItemToPack(InvGameItem item)
    {

        switch (item.baseItem.type)
        {
            case ItemBase.Type.E_ITEM_SOUL:
                return Hero.MyHero.HeroSoulPack.AddItem(item);

            case ItemBase.Type.E_ITEM_SEAL:
                return RefreshManager.MyRefreshManager.m_HeroSealPack.AddItem(item);

            case ItemBase.Type.E_ITEM_FEATHER:
            case ItemBase.Type.E_ITEM_GEM_ORANGE:
                return WingManager.MyWingManager.m_HeroFeatherPack.AddItem(item);                

            case ItemBase.Type.E_ITEM_PETSKILL:
                return PetManager.MyPetManager.m_HeroPetSkillPack.AddItem(item);

            default:
                // With no empty slot, the item is parked in TempBackpackItems and true is
                // returned, so callers see success either way. Every other branch returns that
                // pack's own AddItem result.
                if (Hero.MyHero.HeroBackpack.GetEmptySlotNum() == 0)
                {
                    Hero.MyHero.myRoleData.TempBackpackItems.Add(item);
                    return true;
                }
                bool ret = Hero.MyHero.HeroBackpack.AddItem(item);
                return ret;
        }
    }

    /// <summary>
    /// Rebuilds an item the server already knows, using its guid instead of a new UID. No base
    /// random attributes or extra attributes are rolled. Returns null for an unknown template, or
    /// for a pet skill with no config.
    /// </summary>
    public static InvGameItem NetCreateNewItem(int nBaseITemID, int nGuid, int upLevel = 0)
    {
        ItemBase baseitem = GameConfig.Instance.ItemDatabase.FindItemByID(nBaseITemID);

        if (baseitem != null)
        {
            InvGameItem gameitem = new InvGameItem(baseitem, nGuid);

			// Soul and seal data are only allocated here, so level, experience and seal attributes
			// remain at their defaults.
			if (baseitem.type == ItemBase.Type.E_ITEM_SOUL)
			{
				gameitem.m_SoulStone = new SoulStone();
			}
            
            if (baseitem.type == ItemBase.Type.E_ITEM_SEAL)
            {
                gameitem.m_SealAttr = new SealAttr();
            }

			if (baseitem.type == ItemBase.Type.E_ITEM_GEM || 
			    baseitem.type == ItemBase.Type.E_ITEM_GEM_ORANGE)
			{
				gameitem.m_GemAttr = new GemAttr();
				int nType = (int)InlaidStones.dic[baseitem.uid].AttrType;
				gameitem.m_GemAttr.m_Index = (ItemAddAttr)nType;
				gameitem.m_GemAttr.m_Attr = InlaidStones.dic[baseitem.uid].BaseNum;
			}
			else if(baseitem.type == ItemBase.Type.E_ITEM_EQUIPMENT || 
			        baseitem.type == ItemBase.Type.E_ITEM_FASHION)
			{
				gameitem.ItemSocketGenerate();
			}

            if (baseitem.type == ItemBase.Type.E_ITEM_PETSKILL)
            {
                if (PetSkill.dic.ContainsKey(nBaseITemID))
                {
                    gameitem.m_PetSkill = new SinglePetSkill();
                    gameitem.m_PetSkill.m_SkillConfig = PetSkill.dic[nBaseITemID];
                }
                else
                {
                    return null;
                }
            }
            
			// Applied last, after the type data, through the SAFEINT wrapper.
			gameitem.m_nItemUpgradeLevel = upLevel;
            

            return gameitem;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Maps a config entry's quality to an NGUI name colour, as ItemColor does; any unlisted value
    /// stays white.
    /// </summary>
    public static UnityEngine.Color GetItemColor(itemconfig itemconfig)
    {
        Color nameColor = Color.white;
        int qulity = (int)itemconfig.quality;
        switch ((Quality)qulity)
        {
            case Quality.White:
                nameColor = NGUIMath.HexToColor(0xf2e7a4ff);
                break;
            case Quality.Blue:
                nameColor = NGUIMath.HexToColor(0x027b99ff);
                break;
            case Quality.Gold:
                nameColor = NGUIMath.HexToColor(0xffff00ff);
                break;

            case Quality.Violet:
                nameColor = NGUIMath.HexToColor(0xcc00ffff);
                break;
            case Quality.Orange:
                nameColor = NGUIMath.HexToColor(0xfe9b00ff);
                break;
            case Quality.Green:
                nameColor = NGUIMath.HexToColor(0x00ff00ff);
                break;
            case Quality.Red:
                nameColor = NGUIMath.HexToColor(0xff0000ff);
                break;
        }
        return nameColor;
    }

    
    /// <summary>
    /// Raw level requirement from the template, ignoring any reduction attributes.
    /// </summary>
    public int realLimitLevel
    {
        get
        {
            return mBaseItem.limitlevel;
        }
    }
	/// <summary>
	/// Subtracts every ItemAttr_NeedLvReduce bonus from the template requirement, with a floor of
	/// 1. Example: a base of 40 with reductions of 5 and 3 gives 32; a base of 4 with a reduction
	/// of 10 gives 1.
	/// </summary>
	public int ItemLimitLevel
    {
        get
        {
            int nLevel = mBaseItem.limitlevel;
            foreach (ExtraAttr ex in m_ExtraAttr)
            {
                if (ex.m_Index == ItemAddAttr.ItemAttr_NeedLvReduce)
                {
                    nLevel -= ex.m_Attr;
				}
            }

            return nLevel > 1 ? nLevel : 1;
        }
    }

    /// <summary>
    /// Same value as realLimitLevel.
    /// </summary>
    public int ItemLimitLevelBase
    {
        get
        {
            return mBaseItem.limitlevel;
        }
    }

	/// <summary>
	/// Maps the template's limitrole to a small index: 7 to 0, 1 to 1, 2 to 2 and 4 to 3. Any other
	/// value gives -1.
	/// </summary>
	public int ItemLimitRole
    {
        get
        {
            switch ((int)baseItem.limitrole)
            {
                case 7:
                    return 0;
                case 1:
                    return 1;
                case 2:
                    return 2;
                case 4:
                    return 3;
            }
			return -1;
        }
    }


    /// <summary>
    /// Exposes the live list, not a copy. The setter swaps the list reference, and later
    /// createExtraAttr or createSealAttr calls write into whichever list is current.
    /// </summary>
    public List<ExtraAttr> m_ExAttr
    {
        get { return m_ExtraAttr; }
        set { m_ExtraAttr = value; }
    }
    public int[] m_AddAttr
    {
        get { return m_addAttr; }
        set { m_addAttr = value; }
    }

    public GemAttr mGemAttr
    {
        get { return m_GemAttr; }
    }

    /// <summary>
    /// The setter replaces the whole array without resizing mSocketState, so the two can differ in
    /// length afterwards.
    /// </summary>
    public InvGameItem[] mSocket
    {
        get { return m_Socket; }

        set { m_Socket = value; }
    }

    // Socket item id
    public int SocketItemID
    {
        get
        {
            // SocketConfig is keyed by the item's quality. Returns that entry's nItemBuyID, or -1
            // when the quality has no entry.
            if (SocketConfig.dic.ContainsKey((int)baseItem.quality))
                return SocketConfig.dic[(int)baseItem.quality].nItemBuyID;
            return -1;
        }
    }

    // Socket item
    public InvGameItem SocketItem
    {
        get
        {
            // Builds a brand-new item through createNewItem on every read. Each read consumes a
            // UID from the hero's counter and yields null when there is no hero or config entry.
            if (SocketConfig.dic.ContainsKey((int)baseItem.quality))
                return InvGameItem.createNewItem(SocketConfig.dic[(int)baseItem.quality].nItemID);
            return null;
        }
    }

    // Socket item need num
    public int SocketItemNeedNum
    {
        get
        {
			// Indexes the quality's nItemNeedNum by the number of sockets already counted.
			// Example: with two counted sockets it reads nItemNeedNum[2]. Returns 0 when the
			// quality is missing or that index is past the array end.
			if (SocketConfig.dic.ContainsKey ((int)baseItem.quality) && 
                m_CurSocketNum > -1 &&
			    SocketConfig.dic[(int)baseItem.quality].nItemNeedNum.Length > m_CurSocketNum)
				return SocketConfig.dic[(int)baseItem.quality].nItemNeedNum[m_CurSocketNum];
			return 0;
        }
    }

    // Socket item num in pack
    public int SocketItemInPack
    {
        get
        {
            // Counts, in the main backpack only, the item that SocketConfig names for this
            // quality; returns 0 without a config entry.
            if (SocketConfig.dic.ContainsKey((int)baseItem.quality))
                return Hero.MyHero.HeroBackpack.CountItemNum(SocketConfig.dic[(int)baseItem.quality].nItemID);
            return 0;
        }
    }

	/// <summary>
	/// Counts socket states of 0 or more, so entries still at -1 are excluded. Returns 0 when no
	/// state array has been generated.
	/// </summary>
	public int m_CurSocketNum
	{
		get
		{
            int num = 0;
            if(mSocketState == null)
            {
                return num;
            }
			for(int i = 0;i < mSocketState.Length; ++i)
			{
				if(mSocketState[i] >= 0)
				{
					num += 1;
				}
			}

			return num;
		}
	}

	/// <summary>
	/// Maximum socket count from SocketConfig for this quality. Returns 0 for non-equipment, for
	/// Neck, Ring and Medal slots, and for qualities without an entry.
	/// </summary>
	public int m_SocketNum
	{
		get
		{
			if(baseItem.type != ItemBase.Type.E_ITEM_EQUIPMENT)
			{
				return 0;
			}

			if(mBaseItem.slot == ItemBase.Slot.Neck || mBaseItem.slot == ItemBase.Slot.Ring || mBaseItem.slot == ItemBase.Slot.Medal)
			{
                return 0;
            }

			if (SocketConfig.dic.ContainsKey ((int)baseItem.quality))
				return SocketConfig.dic [(int)baseItem.quality].nSocketMax;
			return 0;
		}
	}

	/// <summary>
	/// Sends a CostMoneyAndOther request with 40 and this item's UID only when the network check
	/// passes; otherwise nothing happens. Afterwards onShaLou is invoked with true if a handler is
	/// attached.
	/// </summary>
	public void ApplyAddSocket()
    {

        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.CostMoneyAndOther(40,
                this.ItemUID, -1, null, -1);

			if(GlobalTools.Instance.onShaLou != null)
			{
				GlobalTools.Instance.onShaLou(true);
			}
        }
    }

    /// <summary>
    /// Read-only access to the candidate list from createTempExtraAttr.
    /// </summary>
    public List<ExtraAttr> m_TempExAttr
    {
        get { return m_TempExtraAttr; }
    }

    /// <summary>
    /// Read-only access to the attack and HP bonuses rolled by the full constructor.
    /// </summary>
    public List<ExtraAttr> m_RandomAttr
    {
        get { return m_BaseRandomAttr; }
    }

    public SoulStone mSoulStone
    {
        get { return m_SoulStone; }
    }

    public SinglePetSkill mPetSkill
    {
        get
        {
            return m_PetSkill;
        }
        set
        {
            m_PetSkill = value;
        }
    }

    public SealAttr mSealAttr
    {
        get { return m_SealAttr; }
    }
    /// <summary>
    /// Packs the item into a Photon Hashtable keyed by byte. 0 holds the UID, 3 the template uid, 6
    /// the item level and 7 the quality. 4 holds the stack count and 5 is always written as 1.
    /// </summary>
    public Hashtable GenerateNetItem()
    {
        Hashtable ht = new Hashtable();

        ht[(byte)0] = ItemUID;
        ht[(byte)3] = baseItem.uid;
        ht[(byte)5] = 1;
        ht[(byte)4] = m_ItemNum;    // num
        ht[(byte)6] = ItemLevel;
        ht[(byte)7] = ItemQuality;
        // Key 8 is written only when there are properties, so a reader must treat a missing key 8
        // as no properties.
        if (m_EquipProperty.Count > 0)
        {
            ht[(byte)8] = m_EquipProperty;
        }
        return ht;
    }

    /// <summary>
    /// Reads back only the UID and the template from a table shaped like GenerateNetItem's. A
    /// missing key or a wrong value type is caught, logged, and reported as false.
    /// </summary>
    public bool LoadFromNetItem(Hashtable ht)
    {
        try
        {
            // ItemUID is assigned before key 3 is read, so a failure there returns false with the
            // new UID already in place.
            ItemUID = (int)ht[(byte)0];
            int id = (int)ht[(byte)3];
            // FindItemByID can return null for an unknown id, in which case baseItem is null and
            // the method still returns true.
            baseItem = GameConfig.Instance.ItemDatabase.FindItemByID(id);
        }
        catch (Exception err)
        {
            UTools.__LogInfo("LoadFromNetItem " + err.Message);
            return false;
        }

        return true;
    }
    public int ItemUID
    {
        get { return mUID; }
        set { mUID = value; }
    }

    public int ItemLevel
    {
        get { return mBaseItem.itemLevel; }
    }

	/// <summary>
	/// Returns 0 when there is no template. The setter gives this item its own copy of the
	/// template first, so other items of the same id keep their quality.
	/// </summary>
	public int ItemQuality
	{
        get
        {
            if (baseItem != null)
            {
                return (int)baseItem.quality;
            }
            else
            {
                return 0;
            }
        }
        set
        {
            baseItem = baseItem.Clone();
            baseItem.quality = value;
        }
	}

    /// <summary>
    /// Property dictionary serialized under key 8 by GenerateNetItem. Only the constructors that
    /// allocate it leave it non-null.
    /// </summary>
    public Dictionary<int, int> m_EquipProperty { get; set; }

    public ItemBase baseItem
    {
        get { return mBaseItem; }
        set { mBaseItem = value; }
    }

    /// <summary>
    /// Localized template name, with "+N" appended when the upgrade level is above 0; for example,
    /// level 3 appends "+3". At level 0 the appended null adds nothing. Returns null when there is
    /// no template.
    /// </summary>
    public string name
    {
        get
        {
            if (baseItem == null)
                return null;
            return Localization.Localize(baseItem.name)+(m_nItemUpgradeLevel > 0 ? "+"+ m_nItemUpgradeLevel.ToString() : null);
        }
    }

	/// <summary>
	/// Name colour for this item's quality, covering seven qualities including Red; any other value
	/// stays white.
	/// </summary>
	public Color ItemColor
    {
        get
        {
            Color nameColor = Color.white;
            switch ((Quality)this.ItemQuality)
            {
                case Quality.White:
                    nameColor = NGUIMath.HexToColor(0xf2e7a4ff);
                    break;
                case Quality.Blue:
                    nameColor = NGUIMath.HexToColor(0x027b99ff);
                    break;
                case Quality.Gold:
                    nameColor = NGUIMath.HexToColor(0xffff00ff);
                    break;

                case Quality.Violet:
                    nameColor = NGUIMath.HexToColor(0xcc00ffff);
                    break;
                case Quality.Orange:
                    nameColor = NGUIMath.HexToColor(0xfe9b00ff);
                    break;
                case Quality.Green:
                    nameColor = NGUIMath.HexToColor(0x00ff00ff);
                    break;
                case Quality.Red:
                    nameColor = NGUIMath.HexToColor(0xff0000ff);
                    break;
            }

            return nameColor;
        }

    }

    /// <summary>
    /// Same colour mapping as ItemColor, taking a raw quality number instead of an item.
    /// </summary>
    public static UnityEngine.Color GetItemColorByQuality(int quality)
    {
        Color nameColor = Color.white;
        switch ((Quality)quality)
        {
            case Quality.White:
                nameColor = NGUIMath.HexToColor(0xf2e7a4ff);
                break;
            case Quality.Blue:
                nameColor = NGUIMath.HexToColor(0x027b99ff);
                break;
            case Quality.Gold:
                nameColor = NGUIMath.HexToColor(0xffff00ff);
                break;

            case Quality.Violet:
                nameColor = NGUIMath.HexToColor(0xcc00ffff);
                break;
            case Quality.Orange:
                nameColor = NGUIMath.HexToColor(0xfe9b00ff);
                break;
            case Quality.Green:
                nameColor = NGUIMath.HexToColor(0x00ff00ff);
                break;
            case Quality.Red:
                nameColor = NGUIMath.HexToColor(0xff0000ff);
                break;
        }

        return nameColor;
    }

	/// <summary>
	/// Hex strings without alpha for the same qualities as ItemColor. Unlisted qualities fall back
	/// to the White string rather than to white.
	/// </summary>
	public string ItemColorHex
    {
        get
        {
            string nameColor = "f2e7a4";
            switch ((Quality)this.ItemQuality)
            {
                case Quality.White:
                    nameColor = "f2e7a4";
                    break;
                case Quality.Blue:
                    nameColor = "027b99";
                    break;
                case Quality.Gold:
                    nameColor = "ffff00";
                    break;

                case Quality.Violet:
                    nameColor = "cc00ff";
                    break;
                case Quality.Orange:
                    nameColor = "fe9b00";
                    break;
                case Quality.Green:
                    nameColor = "00ff00";
                    break;
                case Quality.Red:
                    nameColor = "ff0000";
                    break;
            }

            return nameColor;
        }

    }

    /// <summary>
    /// Converts the template's numeric SellType to a currency name: 1 to 5 map to the listed names,
    /// and 0 or any other value gives "Gold".
    /// </summary>
    public string ItemSellType
    {
        get
        {
            string nameType = "Gold";
            switch ((int)baseItem.SellType)
            {
                case 1:
                    nameType = "bonusGold";
                    break;
                case 2:
                    nameType = "Gem";
                    break;
                case 3:
                    nameType = "bonusEnergy";
                    break;
                case 4:
                    nameType = "bonusMedal";
                    break;

				case 5:
					nameType = "bonusCrystal";
					break;
            }
            return nameType;
        }
    }

    /// <summary>
    /// Static counterpart of ItemColorHex for a raw quality value.
    /// </summary>
    public static string GetItemColorHex(int nQuality)
    {
        string nameColor = "f2e7a4";
        switch ((Quality)nQuality)
        {
            case Quality.White:
                nameColor = "f2e7a4";
                break;
            case Quality.Blue:
                nameColor = "027b99";
                break;
            case Quality.Gold:
                nameColor = "ffff00";
                break;

            case Quality.Violet:
                nameColor = "cc00ff";
                break;
            case Quality.Orange:
                nameColor = "fe9b00";
                break;
            case Quality.Green:
                nameColor = "00ff00";
                break;
            case Quality.Red:
                nameColor = "ff0000";
                break;
        }

        return nameColor;
    }

    /// <summary>
    /// Rebuilds both socket arrays from quality with the constructor's counts and sets every state
    /// to -1. This discards any gems and state already present. The same type and slot exclusions
    /// apply.
    /// </summary>
    public void ItemSocketGenerate()
    {
        if (baseItem.type != ItemBase.Type.E_ITEM_SOUL && baseItem.type != ItemBase.Type.E_ITEM_SEAL
            && baseItem.type != ItemBase.Type.E_ITEM_GEM && mBaseItem.slot != ItemBase.Slot.Neck 
            && mBaseItem.slot != ItemBase.Slot.Ring && mBaseItem.slot != ItemBase.Slot.Medal)
        {
            int nNum = 0;
            switch ((int)baseItem.quality)
            {
                case 1:
                    nNum = 2;
                    break;
                case 2:
                    nNum = 3;
                    break;
                case 3:
                    nNum = 4;
                    break;
                case 4:
                case 5:
                case 6:
                    nNum = 5;
                    break;
                default:
                    nNum = 0;
                    break;
            }

            m_Socket = new InvGameItem[nNum];
            mSocketState = new int[nNum];
            for (int i = 0; i < m_Socket.Length; ++i)
            {
                m_Socket[i] = null;
                mSocketState[i] = -1;
            }
        }
    }

    /// <summary>
    /// Treats nSlot as a bit mask over the three seal attribute positions and rerolls each set bit.
    /// Example: 5 is binary 101, so positions 0 and 2 are rerolled and position 1 is kept.
    /// </summary>
    public void RefreshSealAttr(int nSlot)
    {
        for (int i = 0; i < 3; i++)
        {
            if (((nSlot >> i) & 1) == 1)
            {
                createSealAttr(i);
            }
        }
    }

    /// <summary>
    /// Rolls one seal attribute into m_ExtraAttr at the given position and returns that attribute's
    /// maximum for the item's quality. First it picks an attribute name from m_SealValue, then a
    /// quality level from the create rule's weights, then a value in that level's band. Returns -1
    /// when there is no create rule, the rule has no level, the name is unknown, or the value rolls
    /// to 0. m_SealAttr must be non-null beforehand.
    /// </summary>
    public int createSealAttr(int index)
    {
        if (mBaseItem.CreateRule != -1)
        {
            CreateItem iCreate = GameConfig.Instance.ItemExAttr.m_ItemCreate[(int)mBaseItem.CreateRule];
            QualityItem iQuality;
            ValueItem iValue;
            string nType = string.Empty;
            int nResult = 0;
            int nMax = -1;
            // A first level of -1 marks a rule with nothing to roll.
            if (iCreate.m_Level[0] == -1)
            {
                return -1;
            }
            // Unity's int Range excludes its upper bound, so the drawn index runs from 1 to Count
            // - 1.
            int ran = UnityEngine.Random.Range(1, GameConfig.Instance.ItemExAttr.m_SealValue.Count);
            nType = GameConfig.Instance.ItemExAttr.m_SealValue[ran].m_Name;
            iQuality = GameConfig.Instance.ItemExAttr.m_ItemQuality[iCreate.m_Level[0]];
            // Weighted pick: a roll from 1 to 999999 is reduced by each weight until it reaches 0
            // or below. Example: weights 600000, 300000 and 100000 with a roll of 750000 leave
            // 150000 after the first, then -150000, so the level is 1. If the weights never
            // exhaust the roll, the level equals the weight array length.
            ran = UnityEngine.Random.Range(1, 1000000);
            int positionlevel = 0;
            for (; positionlevel<iQuality.m_WeaponQ.Length; ++positionlevel)
            {
                ran -= iQuality.m_WeaponQ[positionlevel];
                if (ran <= 0)
                {
                    break;
                }
            }
            // Finds the value row whose name matches the chosen type. Level 0 takes m_Level[0]
            // exactly; a higher level draws from the previous entry up to, but excluding, the
            // current one. Example: level 3 draws from m_Level[2] to just below m_Level[3].
            foreach(int key in GameConfig.Instance.ItemExAttr.m_SealValue.Keys)
            {
                if(nType != string.Empty && GameConfig.Instance.ItemExAttr.m_SealValue[key].m_Name == nType)
                {
                    iValue = GameConfig.Instance.ItemExAttr.m_SealValue[key];
                    if (positionlevel < 1)
                    {
                        nResult = iValue.m_Level[positionlevel];
                    }
                    else
                    {
                        nResult = UnityEngine.Random.Range(iValue.m_Level[positionlevel - 1], iValue.m_Level[positionlevel]);
                    }
                    // Qualities 2, 3 and 4 record the row's first entry as this item's minimum,
                    // and take entries 24, 49 and 99 as the maximum, the top of the range shown.
                    // Other qualities keep nMax at -1.
                    if ((int)baseItem.quality == 2)
                    {
                        m_SealAttr.m_nThisMin[index] = iValue.m_Level[0];
                        nMax = iValue.m_Level[24];
                    }
                    else if ((int)baseItem.quality == 3)
                    {
                        m_SealAttr.m_nThisMin[index] = iValue.m_Level[0];
                        nMax = iValue.m_Level[49];
                    }
                    else if ((int)baseItem.quality == 4)
                    {
                        m_SealAttr.m_nThisMin[index] = iValue.m_Level[0];
                        nMax = iValue.m_Level[99];
                    }
                    m_SealAttr.m_nThisMax[index] = nMax < 0 ? 0 : nMax;
                    break;
                }
            }

            // Maps the attribute name to its ItemAddAttr index. An unknown name, or a rolled value
            // of 0, writes nothing.
            int nIndex = EquipPropertyDefine.Instance.getEquipPropertyIndex(nType);
            if(nIndex != -1 && nResult != 0)
            {
                ExtraAttr exattr = new ExtraAttr();
                exattr.m_Index = (ItemAddAttr)nIndex;
                exattr.m_Attr = nResult;
                exattr.m_nQuality = positionlevel;
                // When the list ends exactly at this position, the attribute is appended.
                // Otherwise it is inserted and the entry pushed to the next position is removed,
                // so rerolling position 1 replaces only that attribute.
                if(m_ExtraAttr.Count == index)
                {
                    m_ExtraAttr.Insert(index, exattr);
                }
                else
                {
                    m_ExtraAttr.Insert(index, exattr);
                    m_ExtraAttr.RemoveAt(index + 1);
                }
                return nMax;
            }
            else
            {
                return -1;
            }

		}

        return -1;
    }

    /// <summary>
    /// Rerolls the whole extra-attribute list from the template's create rule. For each slot of the
    /// rule it rolls whether the slot fires, which attribute it gives, its quality level and its
    /// value, and appends the result. The list is cleared first, so the previous roll is always
    /// lost.
    /// </summary>
    private void createExtraAttr()
    {
        if (mBaseItem.CreateRule != -1)
        {
            CreateItem iCreate = GameConfig.Instance.ItemExAttr.m_ItemCreate[(int)mBaseItem.CreateRule];
            QualityItem iQuality;
            AttrItem iAttr;
            ValueItem iValue;
            string nType = string.Empty;
            int nResult = 0;
            m_ExtraAttr.Clear();
            
            // Slots whose id is -1 are skipped without consuming a roll.
            for (int ext = 0; ext < iCreate.m_ID.Length; ext++)
            {
                if (iCreate.m_ID[ext] == -1)
                {
                    continue;
                }

                // The roll runs from 1 to 9999, and the slot fires when the roll is at or below
                // m_Chance. Example: a chance of 2500 fires on rolls 1 to 2500, about a quarter of
                // the time.
                int ran = UnityEngine.Random.Range(1, 10000);
                if (ran <= iCreate.m_Chance[ext])
                {
                    iAttr = GameConfig.Instance.ItemExAttr.m_ItemAttr[iCreate.m_ID[ext]];
                    // Picks the attribute name by subtracting weights from a roll of 1 to 99999,
                    // the same scheme as the quality-level pick.
                    ran = UnityEngine.Random.Range(1, 100000);
                    for (int i = 0; i < iAttr.m_Attr.Length; i++)
                    {
                        ran -= iAttr.m_Chance[i];
                        if (ran <= 0)
                        {
                            nType = iAttr.m_Attr[i];
                            break;
                        }
                    }

                    // Picks the quality level from the create rule's level table, by the same
                    // weighted subtraction over a roll of 1 to 999999.
                    iQuality = GameConfig.Instance.ItemExAttr.m_ItemQuality[iCreate.m_Level[ext]];
                    ran = UnityEngine.Random.Range(1, 1000000);
                    int positionlevel = 0;
                    for (; positionlevel<iQuality.m_WeaponQ.Length; ++positionlevel)
                    {
                        ran -= iQuality.m_WeaponQ[positionlevel];
                        if (ran <= 0)
                        {
                            break;
                        }
                    }

                    foreach (int key in GameConfig.Instance.ItemExAttr.m_ItemValue.Keys)
                    {
                        if (nType != string.Empty && GameConfig.Instance.ItemExAttr.m_ItemValue[key].m_Name == nType)
                        {
                            iValue = GameConfig.Instance.ItemExAttr.m_ItemValue[key];
                            if (positionlevel < 1)
                            {
                                nResult = iValue.m_Level[positionlevel];
                            }
                            else
                            {
                                nResult = UnityEngine.Random.Range(iValue.m_Level[positionlevel - 1], iValue.m_Level[positionlevel]);
                            }
                            break;
                        }
                    }

                    // Only attributes with a known index and a nonzero value are appended, and the
                    // slot's rolled level is kept as the attribute's quality.
                    int nIndex = EquipPropertyDefine.Instance.getEquipPropertyIndex(nType);
                    if (nIndex != -1 && nResult != 0)
                    {
                        ExtraAttr exattr = new ExtraAttr();
                        exattr.m_Index = (ItemAddAttr)nIndex;
                        exattr.m_Attr = nResult;
                        exattr.m_nQuality = positionlevel;
                        m_ExtraAttr.Add(exattr);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same rolling procedure as createExtraAttr, but it writes into m_TempExtraAttr and leaves
    /// m_ExtraAttr untouched.
    /// </summary>
    public void createTempExtraAttr()
    {
        if (mBaseItem.CreateRule != -1)
        {
            CreateItem iCreate = GameConfig.Instance.ItemExAttr.m_ItemCreate[(int)mBaseItem.CreateRule];
            QualityItem iQuality;
            AttrItem iAttr;
            ValueItem iValue;
            string nType = string.Empty;
            int nResult = 0;
            m_TempExtraAttr.Clear();

            for (int ext = 0; ext < iCreate.m_ID.Length; ext++)
            {
                if (iCreate.m_ID[ext] == -1)
                {
                    continue;
                }

                int ran = UnityEngine.Random.Range(1, 10000);
                if (ran <= iCreate.m_Chance[ext])
                {
                    iAttr = GameConfig.Instance.ItemExAttr.m_ItemAttr[iCreate.m_ID[ext]];
                    ran = UnityEngine.Random.Range(1, 100000);
                    for (int i = 0; i < iAttr.m_Attr.Length; i++)
                    {
                        ran -= iAttr.m_Chance[i];
                        if (ran <= 0)
                        {
                            nType = iAttr.m_Attr[i];
                            break;
                        }
                    }

                    iQuality = GameConfig.Instance.ItemExAttr.m_ItemQuality[iCreate.m_Level[ext]];
                    ran = UnityEngine.Random.Range(1, 1000000);
                    int positionlevel = 0;
                    for (; positionlevel<iQuality.m_WeaponQ.Length; ++positionlevel)
                    {
                        ran -= iQuality.m_WeaponQ[positionlevel];
                        if (ran <= 0)
                        {
                            break;
                        }
                    }

                    foreach (int key in GameConfig.Instance.ItemExAttr.m_ItemValue.Keys)
                    {
                        if (nType != string.Empty && GameConfig.Instance.ItemExAttr.m_ItemValue[key].m_Name == nType)
                        {
                            iValue = GameConfig.Instance.ItemExAttr.m_ItemValue[key];
                            if (positionlevel < 1)
                            {
                                nResult = iValue.m_Level[positionlevel];
                            }
                            else
                            {
                                nResult = UnityEngine.Random.Range(iValue.m_Level[positionlevel - 1], iValue.m_Level[positionlevel]);
                            }
                            break;
                        }
                    }

                    int nIndex = EquipPropertyDefine.Instance.getEquipPropertyIndex(nType);
                    if (nIndex != -1 && nResult != 0)
                    {
                        ExtraAttr exattr = new ExtraAttr();
                        exattr.m_Index = (ItemAddAttr)nIndex;
                        exattr.m_Attr = nResult;
                        exattr.m_nQuality = positionlevel;
                        m_TempExtraAttr.Add(exattr);
                    }
                }
            }
        }
    }

	/// <summary>
	/// Clears only the candidate list; m_ExtraAttr is left as it was.
	/// </summary>
	public void KeepTempExAttr()
	{
		m_TempExtraAttr.Clear ();
	}

    /// <summary>
    /// Stackable when the template allows more than one per stack.
    /// </summary>
    public bool IsStackable()
    {
        return (baseItem.numberOfStack > 1);
    }

    /// <summary>
    /// Usable when the template has a nonzero action id.
    /// </summary>
    public bool IsUseable()
    {
        return (baseItem.actionID != 0);
    }

    /// <summary>
    /// The only type check here that tolerates a missing template, returning false.
    /// </summary>
    public bool IsEquipment()
    {
        if (baseItem != null)
            return (baseItem.type == ItemBase.Type.E_ITEM_EQUIPMENT);
        else
            return false;
    }

    /// <summary>
    /// True for the seal item type. Unlike IsEquipment, it has no template null check.
    /// </summary>
    public bool IsFuwen
    {
        get { return (baseItem.type == ItemBase.Type.E_ITEM_SEAL); } 
    }

    /// <summary>
    /// Strengthenable only when an itemStrengthen entry exists for the template and its upProduecID
    /// is not -1.
    /// </summary>
    public bool CanStrength()
    {
        if (baseItem != null)
        {
            if (itemStrengthen.dic.ContainsKey((int)baseItem.uid))
            {
                return itemStrengthen.dic[(int)baseItem.uid].upProduecID != -1;
            }
            return false;
        }
        return false;
    }

    /// <summary>
    /// Totals every non-base bonus of one attribute type. The total includes rolled extras, the
    /// strengthen bonus for the current level, the item's own gem value, the base random rolls, the
    /// soul stone, the pet skill and every socketed gem. Fashion items contribute 0 unless
    /// equipped.
    /// </summary>
    public int GetAttrData(ItemAddAttr nIndex)
    {
        int nRet = 0;
        if (m_ExtraAttr != null)
        {
            foreach (ExtraAttr ex in m_ExtraAttr)
            {
                if (ex.m_Index == nIndex)
                {
                    nRet += ex.m_Attr;
                }
            }
        }

		//强化属性
		if(itemStrengthen.dic.ContainsKey((int)baseItem.uid))
		{
			// type1num and type2num are indexed by the upgrade level. Example: at level 2, when
			// type1 equals the queried attribute, type1num[2] is added.
			if((int)nIndex == itemStrengthen.dic[(int)baseItem.uid].type1)
			{
				nRet += itemStrengthen.dic[(int)baseItem.uid].type1num[m_nItemUpgradeLevel];
			}

			if((int)nIndex == itemStrengthen.dic[(int)baseItem.uid].type2)
			{
				nRet += itemStrengthen.dic[(int)baseItem.uid].type2num[m_nItemUpgradeLevel];
			}
		}
        

        if (m_GemAttr != null && m_GemAttr.m_Index == nIndex)
        {
            nRet += m_GemAttr.m_Attr;
        }

        if (m_BaseRandomAttr != null)
        {
            foreach (ExtraAttr ex in m_BaseRandomAttr)
            {
                if (ex.m_Index == nIndex)
                {
                    nRet += ex.m_Attr;
                }
            }
        }

        // Only the attached soul stone's m_AddNum counts, and only when its configured type
        // matches the query.
        if (mSoulStone != null && (int)mSoulStone.m_SoulAttr.AttrType == (int)nIndex)
        {
            nRet += mSoulStone.m_AddNum;
        }

        if (mPetSkill != null)
        {
            if ((int)mPetSkill.m_SkillConfig.nAttrType == (int)nIndex)
            {
                // nBuffID is indexed by the pet skill level minus 1, so level 1 reads the first
                // entry.
                nRet += (int)((float)mPetSkill.m_SkillConfig.nBuffID[mPetSkill.m_nLevel - 1]);
            }
        }

        // A socketed gem counts only when its own m_GemAttr matches the query; non-gem entries are
        // ignored.
        if (m_Socket != null)
        {
            foreach (InvGameItem item in m_Socket)
            {
                if (item != null)
                    if (item.m_GemAttr != null && item.m_GemAttr.m_Index == nIndex)
                        nRet += item.m_GemAttr.m_Attr;
            }
        }

		// The check comes after all the sums, so an unequipped fashion item always yields 0
		// whatever it carries.
		if(baseItem.type == ItemBase.Type.E_ITEM_FASHION)
		{
			if(m_bEquipped == false)
			{
				return 0;
			}
        }


        return nRet;
	}

	/// <summary>
	/// Reads and writes the SAFEINT-wrapped upgrade level. Every base-table lookup and strengthen
	/// lookup indexes by this value.
	/// </summary>
	public int m_nItemUpgradeLevel
	{
		get {
			return m_ItemUpgradeLevel.Num;
		}
		set {
			m_ItemUpgradeLevel.Num = value;
		}
	}

    /// <summary>
    /// Template stat for one attribute at the current upgrade level. For equipment in the seven
    /// armour and weapon slots, it is scaled by the hero's soul multiplier for that slot. Fashion
    /// and orange feather items bypass scaling but require their flags. Attributes outside the
    /// listed cases yield 0.
    /// </summary>
    public int GetBaseAttrData(ItemAddAttr nIndex)
    {
		// A fashion item yields nothing unless it is both active and unexpired; the equipped check
		// follows later.
		if(baseItem.type == ItemBase.Type.E_ITEM_FASHION && (m_bActive == false || m_bUnexpired == false))
		{
			return 0;
		}

		if(baseItem.type == ItemBase.Type.E_ITEM_FEATHER_ORANGE)
		{
			if(m_bActive == false || m_bUnexpired == false)
			{
				return 0;
			}
		}


        float fRet = 0.0f;
        switch (nIndex)
        {
            case ItemAddAttr.ItemAttr_Attack:
                fRet = (int)mBaseItem.atkValue[m_nItemUpgradeLevel];
                break;

            case ItemAddAttr.ItemAttr_ArmorClass:
                fRet = (int)mBaseItem.defValue[m_nItemUpgradeLevel];
                break;

            case ItemAddAttr.ItemAttr_HP:
                fRet = (int)mBaseItem.HpValue[m_nItemUpgradeLevel];
                break;

            case ItemAddAttr.ItemAttr_AllRes:
                fRet = (int)mBaseItem.AllRes[m_nItemUpgradeLevel];
                break;

            // Each specific resistance includes AllRes. Example: AllRes 10 and FireRes 5 give 15
            // for fire.
            case ItemAddAttr.ItemAttr_FireRes:
            	fRet = (int)mBaseItem.AllRes[m_nItemUpgradeLevel] + (int)mBaseItem.FireRes[m_nItemUpgradeLevel];
                break;

            case ItemAddAttr.ItemAttr_WaterRes:
                fRet = (int)mBaseItem.AllRes[m_nItemUpgradeLevel] + (int)mBaseItem.ColdRes[m_nItemUpgradeLevel];
                break;

            case ItemAddAttr.ItemAttr_LightRes:
               	fRet = (int)mBaseItem.AllRes[m_nItemUpgradeLevel] + (int)mBaseItem.LightRes[m_nItemUpgradeLevel];
                break;

            case ItemAddAttr.ItemAttr_PoisonRes:
             	fRet = (int)mBaseItem.AllRes[m_nItemUpgradeLevel] + (int)mBaseItem.PoisonRes[m_nItemUpgradeLevel];
                break;

            case ItemAddAttr.ItemAttr_CriClass:
                fRet = (int)mBaseItem.critical[m_nItemUpgradeLevel];
                break;
            case ItemAddAttr.ItemAttr_DodgeClass:
                fRet = (int)mBaseItem.dodge[m_nItemUpgradeLevel];
                break;
        }
		
		// Fashion and orange feather items return the unscaled value, and only while equipped.
		if(baseItem.type == ItemBase.Type.E_ITEM_FASHION)
		{
			if(m_bEquipped == false)
			{
				return 0;
			}
			return (int)fRet;
		}


		if(baseItem.type == ItemBase.Type.E_ITEM_FEATHER_ORANGE)
		{
			if(m_bEquipped == false)
			{
				return 0;
			}
			return (int)fRet;
		}

        // The multiplier is 1 + soul level × 0.05 + soul star × 0.01 for the matching soul
        // position. Example: level 4 and star 3 give 1.23, so a base attack of 100 becomes 123
        // after truncation. Neck, Ring, Medal and other slots stay unscaled.
        switch (mBaseItem.slot)
        {
            case ItemBase.Slot.Weapon:
                fRet *= ((float)(Hero.MyHero.myRoleData.mSoulUpdate[(int)SoulStoneManager.SoulStonePos.Weapon]) * 0.05f + (float)(Hero.MyHero.myRoleData.mSoulUpdateStar[(int)SoulStoneManager.SoulStonePos.Weapon]) * 0.01f + 1);
                break;
            case ItemBase.Slot.Head:
                fRet *= ((float)(Hero.MyHero.myRoleData.mSoulUpdate[(int)SoulStoneManager.SoulStonePos.Helmet]) * 0.05f + (float)(Hero.MyHero.myRoleData.mSoulUpdateStar[(int)SoulStoneManager.SoulStonePos.Helmet]) * 0.01f + 1);
                break;
            case ItemBase.Slot.Body:
                fRet *= ((float)(Hero.MyHero.myRoleData.mSoulUpdate[(int)SoulStoneManager.SoulStonePos.Body]) * 0.05f + (float)(Hero.MyHero.myRoleData.mSoulUpdateStar[(int)SoulStoneManager.SoulStonePos.Body]) * 0.01f + 1);
                break;
            case ItemBase.Slot.Shoulder:
                fRet *= ((float)(Hero.MyHero.myRoleData.mSoulUpdate[(int)SoulStoneManager.SoulStonePos.Shoulder]) * 0.05f + (float)(Hero.MyHero.myRoleData.mSoulUpdateStar[(int)SoulStoneManager.SoulStonePos.Shoulder]) * 0.01f + 1);
                break;
            case ItemBase.Slot.Hands:
                fRet *= ((float)(Hero.MyHero.myRoleData.mSoulUpdate[(int)SoulStoneManager.SoulStonePos.Bracers]) * 0.05f + (float)(Hero.MyHero.myRoleData.mSoulUpdateStar[(int)SoulStoneManager.SoulStonePos.Bracers]) * 0.01f + 1);
                break;
            case ItemBase.Slot.Belt:
                fRet *= ((float)(Hero.MyHero.myRoleData.mSoulUpdate[(int)SoulStoneManager.SoulStonePos.Belt]) * 0.05f + (float)(Hero.MyHero.myRoleData.mSoulUpdateStar[(int)SoulStoneManager.SoulStonePos.Belt]) * 0.01f + 1);
                break;
            case ItemBase.Slot.Shoes:
                fRet *= ((float)(Hero.MyHero.myRoleData.mSoulUpdate[(int)SoulStoneManager.SoulStonePos.Shoes]) * 0.05f + (float)(Hero.MyHero.myRoleData.mSoulUpdateStar[(int)SoulStoneManager.SoulStonePos.Shoes]) * 0.01f + 1);
                break;
        }

        return (int)fRet;
    }

    /// <summary>
    /// Same stat and multiplier as GetBaseAttrData, but it reads soul levels and stars from the
    /// supplied arrays instead of the hero. It also skips every fashion and feather flag check.
    /// Both arrays must cover each SoulStonePos index that is used.
    /// </summary>
    public int GetBaseAttrData(ItemAddAttr nIndex, int[] soulupdate, int[] soulstar)
    {
        float fRet = 0.0f;
        switch (nIndex)
        {
            case ItemAddAttr.ItemAttr_Attack:
                fRet = (int)mBaseItem.atkValue[m_nItemUpgradeLevel];
                break;

            case ItemAddAttr.ItemAttr_ArmorClass:
                fRet = (int)mBaseItem.defValue[m_nItemUpgradeLevel];
                break;

            case ItemAddAttr.ItemAttr_HP:
                fRet = (int)mBaseItem.HpValue[m_nItemUpgradeLevel];
                break;

            case ItemAddAttr.ItemAttr_AllRes:
                fRet = (int)mBaseItem.AllRes[m_nItemUpgradeLevel];
                break;

            case ItemAddAttr.ItemAttr_FireRes:
                fRet = (int)mBaseItem.AllRes[m_nItemUpgradeLevel] + (int)mBaseItem.FireRes[m_nItemUpgradeLevel];
                break;

            case ItemAddAttr.ItemAttr_WaterRes:
                fRet = (int)mBaseItem.AllRes[m_nItemUpgradeLevel] + (int)mBaseItem.ColdRes[m_nItemUpgradeLevel];
                break;

            case ItemAddAttr.ItemAttr_LightRes:
                fRet = (int)mBaseItem.AllRes[m_nItemUpgradeLevel] + (int)mBaseItem.LightRes[m_nItemUpgradeLevel];
                break;

            case ItemAddAttr.ItemAttr_PoisonRes:
                fRet = (int)mBaseItem.AllRes[m_nItemUpgradeLevel] + (int)mBaseItem.PoisonRes[m_nItemUpgradeLevel];
                break;

            case ItemAddAttr.ItemAttr_CriClass:
                fRet = (int)mBaseItem.critical[m_nItemUpgradeLevel];
                break;
            case ItemAddAttr.ItemAttr_DodgeClass:
                fRet = (int)mBaseItem.dodge[m_nItemUpgradeLevel];
                break;
        }

        switch (mBaseItem.slot)
        {
            case ItemBase.Slot.Weapon:
                fRet *= ((float)(soulupdate[(int)SoulStoneManager.SoulStonePos.Weapon]) * 0.05f + (float)(soulstar[(int)SoulStoneManager.SoulStonePos.Weapon]) * 0.01f + 1);
                break;
            case ItemBase.Slot.Head:
                fRet *= ((float)(soulupdate[(int)SoulStoneManager.SoulStonePos.Helmet]) * 0.05f + (float)(soulstar[(int)SoulStoneManager.SoulStonePos.Helmet]) * 0.01f + 1);
                break;
            case ItemBase.Slot.Body:
                fRet *= ((float)(soulupdate[(int)SoulStoneManager.SoulStonePos.Body]) * 0.05f + (float)(soulstar[(int)SoulStoneManager.SoulStonePos.Body]) * 0.01f + 1);
                break;
            case ItemBase.Slot.Shoulder:
                fRet *= ((float)(soulupdate[(int)SoulStoneManager.SoulStonePos.Shoulder]) * 0.05f + (float)(soulstar[(int)SoulStoneManager.SoulStonePos.Shoulder]) * 0.01f + 1);
                break;
            case ItemBase.Slot.Hands:
                fRet *= ((float)(soulupdate[(int)SoulStoneManager.SoulStonePos.Bracers]) * 0.05f + (float)(soulstar[(int)SoulStoneManager.SoulStonePos.Bracers]) * 0.01f + 1);
                break;
            case ItemBase.Slot.Belt:
                fRet *= ((float)(soulupdate[(int)SoulStoneManager.SoulStonePos.Belt]) * 0.05f + (float)(soulstar[(int)SoulStoneManager.SoulStonePos.Belt]) * 0.01f + 1);
                break;
            case ItemBase.Slot.Shoes:
                fRet *= ((float)(soulupdate[(int)SoulStoneManager.SoulStonePos.Shoes]) * 0.05f + (float)(soulstar[(int)SoulStoneManager.SoulStonePos.Shoes]) * 0.01f + 1);
                break;
        }

        return (int)fRet;
    }

    /// <summary>
    /// Raw template value at the current upgrade level, with no soul scaling. Unlike
    /// GetBaseAttrData, each resistance is returned without AllRes added.
    /// </summary>
    public int GetBaseAttrDataForUI(ItemAddAttr nIndex)
    {
        float fRet = 0.0f;
        switch (nIndex)
        {
            case ItemAddAttr.ItemAttr_Attack:
                fRet = (int)mBaseItem.atkValue[m_nItemUpgradeLevel];
                break;

            case ItemAddAttr.ItemAttr_ArmorClass:
                fRet = (int)mBaseItem.defValue[m_nItemUpgradeLevel];
                break;

            case ItemAddAttr.ItemAttr_HP:
                fRet = (int)mBaseItem.HpValue[m_nItemUpgradeLevel];
                break;

            case ItemAddAttr.ItemAttr_AllRes:
                fRet = (int)mBaseItem.AllRes[m_nItemUpgradeLevel];
                break;

            case ItemAddAttr.ItemAttr_FireRes:
                fRet = (int)mBaseItem.FireRes[m_nItemUpgradeLevel];
                break;

            case ItemAddAttr.ItemAttr_WaterRes:
                fRet = (int)mBaseItem.ColdRes[m_nItemUpgradeLevel];
                break;

            case ItemAddAttr.ItemAttr_LightRes:
                fRet = (int)mBaseItem.LightRes[m_nItemUpgradeLevel];
                break;

            case ItemAddAttr.ItemAttr_PoisonRes:
                fRet = (int)mBaseItem.PoisonRes[m_nItemUpgradeLevel];
                break;

            case ItemAddAttr.ItemAttr_CriClass:
                fRet = (int)mBaseItem.critical[m_nItemUpgradeLevel];
                break;
            case ItemAddAttr.ItemAttr_DodgeClass:
                fRet = (int)mBaseItem.dodge[m_nItemUpgradeLevel];
                break;
        }

        return (int)fRet;
    }

    /// <summary>
    /// Collects the positive results of GetBaseAttrDataForRole for the ten base attributes, in a
    /// fixed order. Passes bnext through to preview the next level.
    /// </summary>
    public List<ExtraAttr> GetBaseAttrDataForRoleList(bool bnext = false)
    {
        List<ExtraAttr> blist = new List<ExtraAttr>();

        ExtraAttr bExAttr = null;
        int blv = 0;
        blv = GetBaseAttrDataForRole(ItemAddAttr.ItemAttr_Attack, bnext);
        if (blv > 0)
        {
            bExAttr = new ExtraAttr();
            bExAttr.m_Index = ItemAddAttr.ItemAttr_Attack;
            bExAttr.m_Attr = blv;
            blist.Add(bExAttr);
        }
        blv = GetBaseAttrDataForRole(ItemAddAttr.ItemAttr_ArmorClass, bnext);
        if (blv > 0)
        {
            bExAttr = new ExtraAttr();
            bExAttr.m_Index = ItemAddAttr.ItemAttr_ArmorClass;
            bExAttr.m_Attr = blv;
            blist.Add(bExAttr);
        }
        blv = GetBaseAttrDataForRole(ItemAddAttr.ItemAttr_HP, bnext);
        if (blv > 0)
        {
            bExAttr = new ExtraAttr();
            bExAttr.m_Index = ItemAddAttr.ItemAttr_HP;
            bExAttr.m_Attr = blv;
            blist.Add(bExAttr);
        }
        blv = GetBaseAttrDataForRole(ItemAddAttr.ItemAttr_AllRes, bnext);
        if (blv > 0)
        {
            bExAttr = new ExtraAttr();
            bExAttr.m_Index = ItemAddAttr.ItemAttr_AllRes;
            bExAttr.m_Attr = blv;
            blist.Add(bExAttr);
        }
        blv = GetBaseAttrDataForRole(ItemAddAttr.ItemAttr_FireRes, bnext);
        if (blv > 0)
        {
            bExAttr = new ExtraAttr();
            bExAttr.m_Index = ItemAddAttr.ItemAttr_FireRes;
            bExAttr.m_Attr = blv;
            blist.Add(bExAttr);
        }
        blv = GetBaseAttrDataForRole(ItemAddAttr.ItemAttr_WaterRes, bnext);
        if (blv > 0)
        {
            bExAttr = new ExtraAttr();
            bExAttr.m_Index = ItemAddAttr.ItemAttr_WaterRes;
            bExAttr.m_Attr = blv;
            blist.Add(bExAttr);
        }
        blv = GetBaseAttrDataForRole(ItemAddAttr.ItemAttr_LightRes, bnext);
        if (blv > 0)
        {
            bExAttr = new ExtraAttr();
            bExAttr.m_Index = ItemAddAttr.ItemAttr_LightRes;
            bExAttr.m_Attr = blv;
            blist.Add(bExAttr);
        }
        blv = GetBaseAttrDataForRole(ItemAddAttr.ItemAttr_PoisonRes, bnext);
        if (blv > 0)
        {
            bExAttr = new ExtraAttr();
            bExAttr.m_Index = ItemAddAttr.ItemAttr_PoisonRes;
            bExAttr.m_Attr = blv;
            blist.Add(bExAttr);
        }
        blv = GetBaseAttrDataForRole(ItemAddAttr.ItemAttr_CriClass, bnext);
        if (blv > 0)
        {
            bExAttr = new ExtraAttr();
            bExAttr.m_Index = ItemAddAttr.ItemAttr_CriClass;
            bExAttr.m_Attr = blv;
            blist.Add(bExAttr);
        }
        blv = GetBaseAttrDataForRole(ItemAddAttr.ItemAttr_DodgeClass, bnext);
        if (blv > 0)
        {
            bExAttr = new ExtraAttr();
            bExAttr.m_Index = ItemAddAttr.ItemAttr_DodgeClass;
            bExAttr.m_Attr = blv;
            blist.Add(bExAttr);
        }

        // Returns null rather than an empty list when no attribute is positive, so callers must
        // null-check.
        if (blist.Count > 0)
        {
            return blist;
        }

        return null;
    }

    /// <summary>
    /// Same as GetBaseAttrDataForRoleList but built from GetBaseAttrDataForRoleEX. It returns an
    /// empty list instead of null.
    /// </summary>
    public List<ExtraAttr> GetBaseAttrDataForRoleEXList()
    {
        List<ExtraAttr> blist = new List<ExtraAttr>();

        ExtraAttr bExAttr = null;
        int blv = 0;
        blv = GetBaseAttrDataForRoleEX(ItemAddAttr.ItemAttr_Attack);
        if (blv > 0)
        {
            bExAttr = new ExtraAttr();
            bExAttr.m_Index = ItemAddAttr.ItemAttr_Attack;
            bExAttr.m_Attr = blv;
            blist.Add(bExAttr);
        }
        blv = GetBaseAttrDataForRoleEX(ItemAddAttr.ItemAttr_ArmorClass);
        if (blv > 0)
        {
            bExAttr = new ExtraAttr();
            bExAttr.m_Index = ItemAddAttr.ItemAttr_ArmorClass;
            bExAttr.m_Attr = blv;
            blist.Add(bExAttr);
        }
        blv = GetBaseAttrDataForRoleEX(ItemAddAttr.ItemAttr_HP);
        if (blv > 0)
        {
            bExAttr = new ExtraAttr();
            bExAttr.m_Index = ItemAddAttr.ItemAttr_HP;
            bExAttr.m_Attr = blv;
            blist.Add(bExAttr);
        }
        blv = GetBaseAttrDataForRoleEX(ItemAddAttr.ItemAttr_AllRes);
        if (blv > 0)
        {
            bExAttr = new ExtraAttr();
            bExAttr.m_Index = ItemAddAttr.ItemAttr_AllRes;
            bExAttr.m_Attr = blv;
            blist.Add(bExAttr);
        }
        blv = GetBaseAttrDataForRoleEX(ItemAddAttr.ItemAttr_FireRes);
        if (blv > 0)
        {
            bExAttr = new ExtraAttr();
            bExAttr.m_Index = ItemAddAttr.ItemAttr_FireRes;
            bExAttr.m_Attr = blv;
            blist.Add(bExAttr);
        }
        blv = GetBaseAttrDataForRoleEX(ItemAddAttr.ItemAttr_WaterRes);
        if (blv > 0)
        {
            bExAttr = new ExtraAttr();
            bExAttr.m_Index = ItemAddAttr.ItemAttr_WaterRes;
            bExAttr.m_Attr = blv;
            blist.Add(bExAttr);
        }
        blv = GetBaseAttrDataForRoleEX(ItemAddAttr.ItemAttr_LightRes);
        if (blv > 0)
        {
            bExAttr = new ExtraAttr();
            bExAttr.m_Index = ItemAddAttr.ItemAttr_LightRes;
            bExAttr.m_Attr = blv;
            blist.Add(bExAttr);
        }
        blv = GetBaseAttrDataForRoleEX(ItemAddAttr.ItemAttr_PoisonRes);
        if (blv > 0)
        {
            bExAttr = new ExtraAttr();
            bExAttr.m_Index = ItemAddAttr.ItemAttr_PoisonRes;
            bExAttr.m_Attr = blv;
            blist.Add(bExAttr);
        }
        blv = GetBaseAttrDataForRoleEX(ItemAddAttr.ItemAttr_CriClass);
        if (blv > 0)
        {
            bExAttr = new ExtraAttr();
            bExAttr.m_Index = ItemAddAttr.ItemAttr_CriClass;
            bExAttr.m_Attr = blv;
            blist.Add(bExAttr);
        }
        blv = GetBaseAttrDataForRoleEX(ItemAddAttr.ItemAttr_DodgeClass);
        if (blv > 0)
        {
            bExAttr = new ExtraAttr();
            bExAttr.m_Index = ItemAddAttr.ItemAttr_DodgeClass;
            bExAttr.m_Attr = blv;
            blist.Add(bExAttr);
        }
        return blist;
    }


    /// <summary>
    /// Template stat for display, with separate resistances. With bnext it previews the next
    /// upgrade level and returns 0 when already at the cap. Equipment is scaled by the same soul
    /// multiplier as GetBaseAttrData, while fashion and orange feather items are not.
    /// </summary>
    public int GetBaseAttrDataForRole(ItemAddAttr nIndex, bool bnext = false)
    {
        int level = m_nItemUpgradeLevel;
        

		// Orange feather items always read level 0 and ignore bnext. Other items with bnext read
		// one level higher, so the tables need an entry past the current level.
		if(baseItem.type == ItemBase.Type.E_ITEM_FEATHER_ORANGE)
		{
			level = 0;
		}
		else if(bnext)
        {
            if(UpgradeMax)
            {
                return 0;
            }
            level = m_nItemUpgradeLevel + 1;
        }
        
        float fRet = 0.0f;
        switch (nIndex)
        {
            case ItemAddAttr.ItemAttr_Attack:
                fRet = (int)mBaseItem.atkValue[level];
                break;

            case ItemAddAttr.ItemAttr_ArmorClass:
                fRet = (int)mBaseItem.defValue[level];
                break;

            case ItemAddAttr.ItemAttr_HP:
                fRet = (int)mBaseItem.HpValue[level];
                break;

            case ItemAddAttr.ItemAttr_AllRes:
                fRet = (int)mBaseItem.AllRes[level];
                break;

            case ItemAddAttr.ItemAttr_FireRes:
                fRet = (int)mBaseItem.FireRes[level];
                break;

            case ItemAddAttr.ItemAttr_WaterRes:
                fRet = (int)mBaseItem.ColdRes[level];
                break;

            case ItemAddAttr.ItemAttr_LightRes:
                fRet = (int)mBaseItem.LightRes[level];
                break;

            case ItemAddAttr.ItemAttr_PoisonRes:
                fRet = (int)mBaseItem.PoisonRes[level];
                break;

            case ItemAddAttr.ItemAttr_CriClass:
                fRet = (int)mBaseItem.critical[level];
                break;
            case ItemAddAttr.ItemAttr_DodgeClass:
                fRet = (int)mBaseItem.dodge[level];
                break;
        }

		// Fashion and orange feather items return the unscaled value, with no flag checks here.
		if(baseItem.type == ItemBase.Type.E_ITEM_FASHION || baseItem.type == ItemBase.Type.E_ITEM_FEATHER_ORANGE)
		{
			return (int)fRet;
		}

        switch (mBaseItem.slot)
        {
            case ItemBase.Slot.Weapon:
                fRet *= ((float)(Hero.MyHero.myRoleData.mSoulUpdate[(int)SoulStoneManager.SoulStonePos.Weapon]) * 0.05f + (float)(Hero.MyHero.myRoleData.mSoulUpdateStar[(int)SoulStoneManager.SoulStonePos.Weapon]) * 0.01f + 1);
                break;
            case ItemBase.Slot.Head:
                fRet *= ((float)(Hero.MyHero.myRoleData.mSoulUpdate[(int)SoulStoneManager.SoulStonePos.Helmet]) * 0.05f + (float)(Hero.MyHero.myRoleData.mSoulUpdateStar[(int)SoulStoneManager.SoulStonePos.Helmet]) * 0.01f + 1);
                break;
            case ItemBase.Slot.Body:
                fRet *= ((float)(Hero.MyHero.myRoleData.mSoulUpdate[(int)SoulStoneManager.SoulStonePos.Body]) * 0.05f + (float)(Hero.MyHero.myRoleData.mSoulUpdateStar[(int)SoulStoneManager.SoulStonePos.Body]) * 0.01f + 1);
                break;
            case ItemBase.Slot.Shoulder:
                fRet *= ((float)(Hero.MyHero.myRoleData.mSoulUpdate[(int)SoulStoneManager.SoulStonePos.Shoulder]) * 0.05f + (float)(Hero.MyHero.myRoleData.mSoulUpdateStar[(int)SoulStoneManager.SoulStonePos.Shoulder]) * 0.01f + 1);
                break;
            case ItemBase.Slot.Hands:
                fRet *= ((float)(Hero.MyHero.myRoleData.mSoulUpdate[(int)SoulStoneManager.SoulStonePos.Bracers]) * 0.05f + (float)(Hero.MyHero.myRoleData.mSoulUpdateStar[(int)SoulStoneManager.SoulStonePos.Bracers]) * 0.01f + 1);
                break;
            case ItemBase.Slot.Belt:
                fRet *= ((float)(Hero.MyHero.myRoleData.mSoulUpdate[(int)SoulStoneManager.SoulStonePos.Belt]) * 0.05f + (float)(Hero.MyHero.myRoleData.mSoulUpdateStar[(int)SoulStoneManager.SoulStonePos.Belt]) * 0.01f + 1);
                break;
            case ItemBase.Slot.Shoes:
                fRet *= ((float)(Hero.MyHero.myRoleData.mSoulUpdate[(int)SoulStoneManager.SoulStonePos.Shoes]) * 0.05f + (float)(Hero.MyHero.myRoleData.mSoulUpdateStar[(int)SoulStoneManager.SoulStonePos.Shoes]) * 0.01f + 1);
                break;
        }

        return (int)fRet;
    }


    /// <summary>
    /// Like GetBaseAttrDataForRole, but the soul multiplier carries an extra step bonus that
    /// depends on the soul level.
    /// </summary>
    public int GetBaseAttrDataForRoleEX(ItemAddAttr nIndex)
    {
        float fRet = 0.0f;
        switch (nIndex)
        {
            case ItemAddAttr.ItemAttr_Attack:
                fRet = (int)mBaseItem.atkValue[m_nItemUpgradeLevel];
                break;

            case ItemAddAttr.ItemAttr_ArmorClass:
                fRet = (int)mBaseItem.defValue[m_nItemUpgradeLevel];
                break;

            case ItemAddAttr.ItemAttr_HP:
                fRet = (int)mBaseItem.HpValue[m_nItemUpgradeLevel];
                break;

            case ItemAddAttr.ItemAttr_AllRes:
                fRet = (int)mBaseItem.AllRes[m_nItemUpgradeLevel];
                break;

            case ItemAddAttr.ItemAttr_FireRes:
                fRet = (int)mBaseItem.FireRes[m_nItemUpgradeLevel];
                break;

            case ItemAddAttr.ItemAttr_WaterRes:
                fRet = (int)mBaseItem.ColdRes[m_nItemUpgradeLevel];
                break;

            case ItemAddAttr.ItemAttr_LightRes:
                fRet = (int)mBaseItem.LightRes[m_nItemUpgradeLevel];
                break;

            case ItemAddAttr.ItemAttr_PoisonRes:
                fRet = (int)mBaseItem.PoisonRes[m_nItemUpgradeLevel];
                break;

            case ItemAddAttr.ItemAttr_CriClass:
                fRet = (int)mBaseItem.critical[m_nItemUpgradeLevel];
                break;
            case ItemAddAttr.ItemAttr_DodgeClass:
                fRet = (int)mBaseItem.dodge[m_nItemUpgradeLevel];
                break;
        }
		

        int ustar, uplus;
        float u;

        switch (mBaseItem.slot)
        {
            case ItemBase.Slot.Weapon:
                ustar = Hero.MyHero.myRoleData.mSoulUpdate[(int)SoulStoneManager.SoulStonePos.Weapon];
                uplus = Hero.MyHero.myRoleData.mSoulUpdateStar[(int)SoulStoneManager.SoulStonePos.Weapon];

                u = (float)(ustar) * 0.05f + (float)(uplus) * 0.01f;

                // Levels up to 20 add 0.05, levels 21 to 99 add 0.01, and 100 or more add nothing.
                // Example: level 4 and star 3 give 1.28, so 100 becomes 128; level 30 and star 0
                // give 2.51.
                if (ustar < 21)
                {
                    u += 0.05f;
                }
                else if (ustar > 20 && ustar < 100)
                {
                    u += 0.01f;
                }

                u += 1;

                fRet *= u;
                break;
            case ItemBase.Slot.Head:
                ustar = Hero.MyHero.myRoleData.mSoulUpdate[(int)SoulStoneManager.SoulStonePos.Helmet];
                uplus = Hero.MyHero.myRoleData.mSoulUpdateStar[(int)SoulStoneManager.SoulStonePos.Helmet];

                u = (float)(ustar) * 0.05f + (float)(uplus) * 0.01f;

                if (ustar < 21)
                {
                    u += 0.05f;
                }
                else if (ustar > 20 && ustar < 100)
                {
                    u += 0.01f;
                }

                u += 1;

                fRet *= u;
                break;
            case ItemBase.Slot.Body:
                ustar = Hero.MyHero.myRoleData.mSoulUpdate[(int)SoulStoneManager.SoulStonePos.Body];
                uplus = Hero.MyHero.myRoleData.mSoulUpdateStar[(int)SoulStoneManager.SoulStonePos.Body];

                u = (float)(ustar) * 0.05f + (float)(uplus) * 0.01f;

                if (ustar < 21)
                {
                    u += 0.05f;
                }
                else if (ustar > 20 && ustar < 100)
                {
                    u += 0.01f;
                }

                u += 1;

                fRet *= u;
                break;
            case ItemBase.Slot.Shoulder:
                ustar = Hero.MyHero.myRoleData.mSoulUpdate[(int)SoulStoneManager.SoulStonePos.Shoulder];
                uplus = Hero.MyHero.myRoleData.mSoulUpdateStar[(int)SoulStoneManager.SoulStonePos.Shoulder];

                u = (float)(ustar) * 0.05f + (float)(uplus) * 0.01f;

                if (ustar < 21)
                {
                    u += 0.05f;
                }
                else if (ustar > 20 && ustar < 100)
                {
                    u += 0.01f;
                }

                u += 1;

                fRet *= u;
                break;
            case ItemBase.Slot.Hands:
                ustar = Hero.MyHero.myRoleData.mSoulUpdate[(int)SoulStoneManager.SoulStonePos.Bracers];
                uplus = Hero.MyHero.myRoleData.mSoulUpdateStar[(int)SoulStoneManager.SoulStonePos.Bracers];

                u = (float)(ustar) * 0.05f + (float)(uplus) * 0.01f;

                if (ustar < 21)
                {
                    u += 0.05f;
                }
                else if (ustar > 20 && ustar < 100)
                {
                    u += 0.01f;
                }

                u += 1;

                fRet *= u;
                break;
            case ItemBase.Slot.Belt:
                ustar = Hero.MyHero.myRoleData.mSoulUpdate[(int)SoulStoneManager.SoulStonePos.Belt];
                uplus = Hero.MyHero.myRoleData.mSoulUpdateStar[(int)SoulStoneManager.SoulStonePos.Belt];

                u = (float)(ustar) * 0.05f + (float)(uplus) * 0.01f;

                if (ustar < 21)
                {
                    u += 0.05f;
                }
                else if (ustar > 20 && ustar < 100)
                {
                    u += 0.01f;
                }

                u += 1;

                fRet *= u;
                break;
            case ItemBase.Slot.Shoes:
                ustar = Hero.MyHero.myRoleData.mSoulUpdate[(int)SoulStoneManager.SoulStonePos.Shoes];
                uplus = Hero.MyHero.myRoleData.mSoulUpdateStar[(int)SoulStoneManager.SoulStonePos.Shoes];

                u = (float)(ustar) * 0.05f + (float)(uplus) * 0.01f;

                if (ustar < 21)
                {
                    u += 0.05f;
                }
                else if (ustar > 20 && ustar < 100)
                {
                    u += 0.01f;
                }

                u += 1;

                fRet *= u;
                break;
        }

        return (int)fRet;
    }

    /// <summary>
    /// Compares this item with the hero's equipped item in the same slot and returns three deltas:
    /// HP, defence and attack. A positive value means this item gives more. All three stay 0 when
    /// that slot is empty.
    /// </summary>
    public int[] CompareEquip()
    {
        int[] nTempList = new int[3];
        for (int i = 0; i < 3;++i )
        {
            nTempList[i] = 0;
        }

        InvGameItem gameItem;
        // The equipment array is read inside the game mutex, but the attribute calls that follow
        // run outside it.
        Game.EnterMutex();
        // The equipment array is indexed by slot number minus 1.
        gameItem = Hero.MyHero.myRoleData.Equipments[(byte)mBaseItem.slot - 1];
		Game.RealseMutex();

        // HP
        int nHP = 0;
        double fHP = 0;
        if (gameItem != null)
        {
            // The vitality difference is converted to HP with a role factor: 60 for role 1, 40 for
            // role 2 and 30 for role 3. Any other role uses the raw difference.
            nHP = gameItem.GetAttrData(ItemAddAttr.ItemAttr_VIT) - this.GetAttrData(ItemAddAttr.ItemAttr_VIT);
            switch (Hero.MyHero.RoleType)
            {
                case 1:
                    nHP *= 60;
                    break;
                case 2:
                    nHP *= 40;
                    break;
                case 3:
                    nHP *= 30;
                    break;
            }
            nHP += gameItem.GetBaseAttrData(ItemAddAttr.ItemAttr_HP) - this.GetBaseAttrData(ItemAddAttr.ItemAttr_HP);
            nHP += gameItem.GetAttrData(ItemAddAttr.ItemAttr_HP) - this.GetAttrData(ItemAddAttr.ItemAttr_HP);
            // Each sum is built as equipped minus this item, so it is negated to read as this
            // item's gain.
            nHP *= -1;

            nTempList[0] = nHP;

            // The defence delta reuses nHP and adds strength, extra armour class and base armour
            // class differences.
            nHP = gameItem.GetAttrData(ItemAddAttr.ItemAttr_STR) - this.GetAttrData(ItemAddAttr.ItemAttr_STR);
            nHP += gameItem.GetAttrData(ItemAddAttr.ItemAttr_ArmorClass) - this.GetAttrData(ItemAddAttr.ItemAttr_ArmorClass);
            nHP += gameItem.GetBaseAttrData(ItemAddAttr.ItemAttr_ArmorClass) - this.GetBaseAttrData(ItemAddAttr.ItemAttr_ArmorClass);
            nHP *= -1;

            nTempList[1] = nHP;

            int nTemp1 = 0, nTemp2 = 0, nTemp1_calc = 0;
            int nTemp3 = gameItem.GetAttrData(ItemAddAttr.ItemAttr_Attack) + gameItem.GetBaseAttrData(ItemAddAttr.ItemAttr_Attack);
            int nTemp4 = this.GetAttrData(ItemAddAttr.ItemAttr_Attack) + this.GetBaseAttrData(ItemAddAttr.ItemAttr_Attack);

            int ta5 = gameItem.GetAttrData(ItemAddAttr.ItemAttr_AttackPower);
            int ta6 = this.GetAttrData(ItemAddAttr.ItemAttr_AttackPower);

            // Each role reads a different main stat. nTemp1_calc is the hero's displayed stat
            // minus what the equipped item gives, so the item's own share is removed.
            switch (Hero.MyHero.RoleType)
            {
                case 1:
                    nTemp1 = gameItem.GetAttrData(ItemAddAttr.ItemAttr_STR);
                    nTemp2 = this.GetAttrData(ItemAddAttr.ItemAttr_STR);

                    nTemp1_calc = Hero.MyHero.AttrData.GetUIAttr(AttrForUI.UI_STR, true) - nTemp1;
                    break;
                case 2:
                    nTemp1 = gameItem.GetAttrData(ItemAddAttr.ItemAttr_AGI);
                    nTemp2 = this.GetAttrData(ItemAddAttr.ItemAttr_AGI);

                    nTemp1_calc = Hero.MyHero.AttrData.GetUIAttr(AttrForUI.UI_AGI, true) - nTemp1;
                    break;
                case 3:
                    nTemp1 = gameItem.GetAttrData(ItemAddAttr.ItemAttr_INT);
                    nTemp2 = this.GetAttrData(ItemAddAttr.ItemAttr_INT);

                    nTemp1_calc = Hero.MyHero.AttrData.GetUIAttr(AttrForUI.UI_INT, true) - nTemp1;
                    break;
            }

            int ta = Hero.MyHero.AttrData.GetHeroAttack();
            // Example: displayed strength 500, of which the equipped item gives 100 and this item
            // would give 150, with hero attack 1000, equipped attack 200 and this item's attack
            // 250. Current is 1.5 × 1000 = 1500; with this item it is 1.55 × 1050 = 1627.5.
            // Negating the difference gives 127.5, before AttackPower.
            fHP = ((nTemp1_calc + nTemp1) * 0.001f + 1f) * ta;
            float ff = ((nTemp1_calc + nTemp2) * 0.001f + 1f) * (ta - nTemp3 + nTemp4);
            fHP -= ff;
            fHP += ta5 - ta6;
            fHP *= -1;
            // Math.Round rounds halves to the nearest even number by default, so 127.5 becomes 128
            // and 126.5 becomes 126.
            fHP = System.Math.Round(fHP, 0);

            nTempList[2] = (int)fHP;
        }
        return nTempList;
	}

    /// <summary>
    /// Combines the hero's soul level and star for this item's slot as level × 5 + star. Example:
    /// level 4 and star 3 give 23. Slots outside the seven listed give 0.
    /// </summary>
    public int GetSoulUpdate()
    {
        float ustar = 0, uplus = 0;

        switch (baseItem.slot)
        {
            case ItemBase.Slot.Weapon:
                ustar = Hero.MyHero.myRoleData.mSoulUpdate[(int)SoulStoneManager.SoulStonePos.Weapon];
                uplus = Hero.MyHero.myRoleData.mSoulUpdateStar[(int)SoulStoneManager.SoulStonePos.Weapon];
                break;

            case ItemBase.Slot.Head:
                ustar =Hero.MyHero.myRoleData.mSoulUpdate[(int)SoulStoneManager.SoulStonePos.Helmet];
                uplus =Hero.MyHero.myRoleData.mSoulUpdateStar[(int)SoulStoneManager.SoulStonePos.Helmet];
                break;

            case ItemBase.Slot.Body:
                ustar = Hero.MyHero.myRoleData.mSoulUpdate[(int)SoulStoneManager.SoulStonePos.Body];
                uplus = Hero.MyHero.myRoleData.mSoulUpdateStar[(int)SoulStoneManager.SoulStonePos.Body];
                break;
            
            case ItemBase.Slot.Shoes:
                ustar = Hero.MyHero.myRoleData.mSoulUpdate[(int)SoulStoneManager.SoulStonePos.Shoes];
                uplus = Hero.MyHero.myRoleData.mSoulUpdateStar[(int)SoulStoneManager.SoulStonePos.Shoes];
                break;

            case ItemBase.Slot.Shoulder:
                ustar = Hero.MyHero.myRoleData.mSoulUpdate[(int)SoulStoneManager.SoulStonePos.Shoulder];
                uplus = Hero.MyHero.myRoleData.mSoulUpdateStar[(int)SoulStoneManager.SoulStonePos.Shoulder];
                break;

            case ItemBase.Slot.Hands:
                ustar =Hero.MyHero.myRoleData.mSoulUpdate[(int)SoulStoneManager.SoulStonePos.Bracers];
                uplus =Hero.MyHero.myRoleData.mSoulUpdateStar[(int)SoulStoneManager.SoulStonePos.Bracers];
                break;

            case ItemBase.Slot.Belt:
                ustar = Hero.MyHero.myRoleData.mSoulUpdate[(int)SoulStoneManager.SoulStonePos.Belt];
                uplus = Hero.MyHero.myRoleData.mSoulUpdateStar[(int)SoulStoneManager.SoulStonePos.Belt];
                break;
        }

        ustar *= 5f;
        ustar += uplus;
        return (int)ustar;
    }

    /// <summary>
    /// True only for equipment whose EQslot is not Shoes, Shoulder or Belt. All other types give
    /// false.
    /// </summary>
    public bool IscanRefresh()
    {
        if(baseItem.type == ItemBase.Type.E_ITEM_EQUIPMENT)
        {
            if(baseItem.EQslot == ItemBase.Slot.Shoes||baseItem.EQslot ==ItemBase.Slot.Shoulder||baseItem.EQslot ==ItemBase.Slot.Belt)
            {
                return false;
            }
            return true;
        }
        return false;
    }

	/// <summary>
	/// Linear scan of NpcStore for the first entry that sells this template. Returns its key, or
	/// -1.
	/// </summary>
	public int BuyItemId
    {
        get {
            foreach (int id in NpcStore.dic.Keys)
            {
                if (NpcStore.dic[id].ItemId == (int)baseItem.uid)
                {
                    return id;
                }
            }
            return -1;
        }
    }

	/// <summary>
	/// Cost type of the first matching store entry, or -1 when none sells this template.
	/// </summary>
	public int BuyCostType
    {
        get {
            foreach (int id in NpcStore.dic.Keys)
            {
                if (NpcStore.dic[id].ItemId == (int)baseItem.uid)
                {
                    return NpcStore.dic[id].CostType;
                }
            }
            return -1;
        }
    }

    /// <summary>
    /// First element of the first matching entry's CostNum, or 0 when none sells this template.
    /// </summary>
    public int BuyCostNum
    {
        get
        {
            foreach (int id in NpcStore.dic.Keys)
            {
                if (NpcStore.dic[id].ItemId == (int)baseItem.uid)
                {
                    return NpcStore.dic[id].CostNum[0];
                }
            }
            return 0;
        }
    }

    /// <summary>
    /// Delegates to WingManager with the template uid.
    /// </summary>
    public int WingLv
    {
        get {
            return WingManager.MyWingManager.GetWingLevel((int)baseItem.uid);
        }
    }

    /// <summary>
    /// True when every extra attribute reports AttrMax, which includes an item with no extra
    /// attributes at all.
    /// </summary>
    public bool AllAttrMax
    {
        get
        {
			foreach(ExtraAttr item in m_ExAttr)
			{
				if(!item.AttrMax)
				{
					return false;
				}
			}
			return true;
        }
    }

	/// <summary>
	/// Description numbers for the pet skill's current level, taken from index level minus 1.
	/// Returns one value when nDescNum1 starts with -1, and two otherwise. Non-pet-skill items, and
	/// pet-skill items without skill data, give null.
	/// </summary>
	public string[] ReplaceText
    {
        get {
            if (baseItem.type != ItemBase.Type.E_ITEM_PETSKILL)
            {
                return null;
            }
            if (m_PetSkill != null)
            {
                string[] ret = null;
                if (PetSkill.dic[baseItem.uid].nDescNum1[0] == -1)
                {
                    ret = new string[1];
                    ret[0] = PetSkill.dic[baseItem.uid].nDescNum[m_PetSkill.m_nLevel - 1].ToString();
                }
                else
                {
                    ret = new string[2];
                    ret[0] = PetSkill.dic[baseItem.uid].nDescNum[m_PetSkill.m_nLevel - 1].ToString();
                    ret[1] = PetSkill.dic[baseItem.uid].nDescNum1[m_PetSkill.m_nLevel - 1].ToString();
                }
                
                return ret;
            }
            else
            {
                return null;
            }
        }
    }

	/// <summary>
	/// Same as ReplaceText, but it reads index level, which is the next level's numbers. It returns
	/// null once the level reaches the length of nDescNum.
	/// </summary>
	public string[] ReplaceTextNext
    {
        get {
            if (baseItem.type != ItemBase.Type.E_ITEM_PETSKILL)
            {
                return null;
            }
            if (m_PetSkill != null)
            {
                string[] ret = null;
                if (m_PetSkill.m_nLevel < PetSkill.dic[baseItem.uid].nDescNum.Length)
                {
                    if (PetSkill.dic[baseItem.uid].nDescNum1[0] == -1)
                    {
                        ret = new string[1];
                        ret[0] = PetSkill.dic[baseItem.uid].nDescNum[m_PetSkill.m_nLevel].ToString();
                    }
                    else
                    {
                        ret = new string[2];
                        ret[0] = PetSkill.dic[baseItem.uid].nDescNum[m_PetSkill.m_nLevel].ToString();
                        ret[1] = PetSkill.dic[baseItem.uid].nDescNum1[m_PetSkill.m_nLevel].ToString();
                    }
                }
                return ret;
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Reports maxed when there is no pet skill, otherwise when m_bCanLvUp is false.
    /// </summary>
    public bool PetSkillMax
    {
        get
        {
            if (m_PetSkill != null)
            {
                return !m_PetSkill.m_bCanLvUp;
            }
            else
            {
                return true;
            }
        }
    }

	/// <summary>
	/// Same socket setup as ItemSocketGenerate, then it marks the first nSocketNum sockets as
	/// counted when GiftItemEx has an entry for the template.
	/// </summary>
	public void ItemSocketGenerate_ForShow()
	{
        if (baseItem.type != ItemBase.Type.E_ITEM_SOUL && baseItem.type != ItemBase.Type.E_ITEM_SEAL
			&& baseItem.type != ItemBase.Type.E_ITEM_GEM && mBaseItem.slot != ItemBase.Slot.Neck 
            && mBaseItem.slot != ItemBase.Slot.Ring && mBaseItem.slot != ItemBase.Slot.Medal)
		{
			int nNum = 0;
			switch ((int)baseItem.quality)
			{
				case 1:
					nNum = 2;
				break;
				case 2:
					nNum = 3;
				break;
				case 3:
					nNum = 4;
				break;
				case 4:
				case 5:
				case 6:
					nNum = 5;
				break;
				default:
					nNum = 0;
				break;
			}
			
			
			m_Socket = new InvGameItem[nNum];
			mSocketState = new int[nNum];
			for (int i = 0; i < m_Socket.Length; ++i)
			{
				m_Socket [i] = null;
				mSocketState[i] = -1;
			}

            GiftItemEx outItemEx = null;
            // The configured count must not exceed the socket array length, which comes from
            // quality.
            if (GiftItemEx.dic.TryGetValue((int)baseItem.uid, out outItemEx))
            {
                for (int i = 0; i < outItemEx.nSocketNum; i++)
                {
                    mSocketState[i] = 0;
                }
            }
		}
	}

	/// <summary>
	/// SAFEBOOL-wrapped flag that gates base stats for fashion and orange feather items.
	/// </summary>
	public bool m_bActive
	{
		get {
			return m_Active.Num;
		}
		set {
			m_Active.Num = value;
		}
	}

	public bool m_bUnexpired
	{
		get {
			return m_Unexpired.Num;
		}
		set {
			m_Unexpired.Num = value;
		}
	}

	public bool m_bEquipped
	{
		get {
			return m_Equipped.Num;
		}
		set {
			m_Equipped.Num = value;
		}
	}

	/// <summary>
	/// The template's EQslot minus 2, with no range check.
	/// </summary>
	public int SetIndex
	{
		get
		{
			return (int)baseItem.EQslot - 2;
		}
	}

	/// <summary>
	/// For fashion items, returns the current set whose m_SetId matches the template's Broadcast
	/// value. Returns null otherwise, or when nothing matches.
	/// </summary>
	public SingleSet GetSetBelongto
	{
		get
		{
			if(baseItem.type == ItemBase.Type.E_ITEM_FASHION)
			{
				foreach(SingleSet item in FashionManager.MyFashionManager.m_CurrentSet)
				{
					if(item.m_SetId == (int)baseItem.Broadcast)
					{
						return item;
					}
				}
			}
			return null;
		}
	}

	/// <summary>
	/// Only for fashion-set items, which use Broadcast as the set id. Builds one attribute per
	/// entry of the set's AttrType and AttrNum arrays, which must be the same length. Returns null
	/// for other types and an empty list for an unknown id.
	/// </summary>
	public List<ExtraAttr> SetAttr()
	{
		if(baseItem.type != ItemBase.Type.E_ITEM_FASHION_SET)return null;

		int setId = (int)baseItem.Broadcast;

		List<ExtraAttr> retList = new List<ExtraAttr>();
		if(setId > -1 && SetConfig.dic.ContainsKey(setId))
		{
			for(int i = 0; i < SetConfig.dic[setId].AttrType.Length; ++i)
			{
				ExtraAttr val = new ExtraAttr();
                val.m_Index = (ItemAddAttr)SetConfig.dic[setId].AttrType[i];
				val.m_Attr = SetConfig.dic[setId].AttrNum[i];

				retList.Add(val);
            }
        }
        return retList;
    }

	/// <summary>
	/// The level cap is 9 for fashion and 3 for equipment, and every other type never reports
	/// maxed. GetBaseAttrDataForRole uses this to stop the next-level preview.
	/// </summary>
	public bool UpgradeMax
	{
        get
        {
            if(baseItem.type == ItemBase.Type.E_ITEM_FASHION)
            {
                return m_ItemUpgradeLevel >= 9;
            }
            else if (baseItem.type == ItemBase.Type.E_ITEM_EQUIPMENT)
            {
                return m_ItemUpgradeLevel >= 3;
            }
            return false;
        }
	}
	/// <summary>
	/// Location codes for an item, numbered from 1.
	/// </summary>
	public enum E_ITEM_POSITION
    {
        E_EQUIPMENT = 1,
        E_BACKPACK = 2,
    };
}
