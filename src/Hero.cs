/*
 * The player's hero: the role data received at login, the packs, the attribute data and the
 * hero's values shown on the screens. Setting a shown value raises onAttrDataChanged with its
 * kind, so the screens that show it redraw.
 */
using System.Collections.Generic;
using UnityEngine;

public class Hero
{
    public enum E_ATTR_DATA
    {
        HP,
        MP,
        GEM,
        GOLD,
        SPIRIT,
        LEVEL,
        NAME,
        MISSION,
        POWER,
        COURAGE_MEDAL,
    }

    public enum OPERATER_STATES
    {
        MOVE_TO_POSITION,
    }

    public delegate void AttrDataChanged(E_ATTR_DATA type);
    public delegate void OpStateChanged(OPERATER_STATES op);
    public delegate void HeroEvent();

    public static Hero mInstance;

    public static Hero MyHero
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new Hero();
            }
            return mInstance;
        }
    }

    public static AttrDataChanged onAttrDataChanged;
    public static OpStateChanged onOpStateChanged;
    public static HeroEvent onGotNewSkill;
    public static HeroEvent onMissionChanged;
    public static HeroEvent OnStartMove;

    /// <summary>Plays a sound effect by its id; the sounds are art the project does not hold, so it is only logged.</summary>
    public static void PlaySound(int soundID)
    {
        UTools.__LogInfo("sound " + soundID);
    }

    public static void RaiseAttrChanged(E_ATTR_DATA type)
    {
        if (onAttrDataChanged != null)
        {
            onAttrDataChanged(type);
        }
    }

    public RoleDataRaw myRoleData = new RoleDataRaw();
    public RoleLoginData RoleLoginData = new RoleLoginData();
    public HeroAttrData AttrData = new HeroAttrData();
    public HeroBasePack HeroBackpack = new HeroBasePack(HeroBasePack.BackpackType.BackPack, 6, 5, null);
    /// <summary>The feather pack over the role's feathers; WingManager.m_HeroFeatherPack makes it on first use.</summary>
    public HeroBasePack HeroFeatherPack;
    public HeroBasePack HeroSoulPack = new HeroBasePack(HeroBasePack.BackpackType.SoulPack, 4, 5, null);

    public GameObject heroObj;
    public PlayerController m_Controller;

    public bool InCity = true;
    public bool mHangOn;
    public int ExchangeTime;
    public int MaxGamePoint01 = 100;
    public int MaxGamePoint02 = 100;
    public int WeaponID;
    public int WingModelID;
    public int EquipWingModelID;
    public int mFightPower;
    /// <summary>The attribute bonuses counted in mFightPower at the last UpdateAttrData.</summary>
    private int mPowerBonus;
    /// <summary>How many of the hero's skills were active at the last UpdateHeroSkill; -1 before the first.</summary>
    private int mActiveSkillNum = -1;

    private int gold;
    private int spirit;
    private int courageMedal;

    public string Name
    {
        get { return myRoleData.RoleName; }
        set { myRoleData.RoleName = value; RoleLoginData.Name = value; RaiseAttrChanged(E_ATTR_DATA.NAME); }
    }

    public int Level
    {
        get { return myRoleData.Level; }
        set { myRoleData.Level = value; RaiseAttrChanged(E_ATTR_DATA.LEVEL); }
    }

    public int HP
    {
        get { return myRoleData.HP; }
        set { myRoleData.HP = value; RaiseAttrChanged(E_ATTR_DATA.HP); }
    }

    public int MaxHP
    {
        get { return myRoleData.MaxHP; }
        set { myRoleData.MaxHP = value; RaiseAttrChanged(E_ATTR_DATA.HP); }
    }

    public int MP
    {
        get { return myRoleData.MP; }
        set { myRoleData.MP = value; RaiseAttrChanged(E_ATTR_DATA.MP); }
    }

    public int MaxMP
    {
        get { return myRoleData.MaxMP; }
        set { myRoleData.MaxMP = value; RaiseAttrChanged(E_ATTR_DATA.MP); }
    }

    public int Gem
    {
        get { return myRoleData.Gem; }
        set { myRoleData.Gem = value; RaiseAttrChanged(E_ATTR_DATA.GEM); }
    }

    public int Gold
    {
        get { return gold; }
        set { gold = value; RaiseAttrChanged(E_ATTR_DATA.GOLD); }
    }

    public int Spirit
    {
        get { return spirit; }
        set { spirit = value; RaiseAttrChanged(E_ATTR_DATA.SPIRIT); }
    }

    public int CourageMedal
    {
        get { return courageMedal; }
        set { courageMedal = value; RaiseAttrChanged(E_ATTR_DATA.COURAGE_MEDAL); }
    }

    public string IconName
    {
        get { return myRoleData.IconName; }
        set { myRoleData.IconName = value; }
    }

    public long RoleId
    {
        get { return myRoleData.RoleID; }
        set { myRoleData.RoleID = value; RoleLoginData.RoleID = value; }
    }

    public int RoleType
    {
        get { return myRoleData.RoleType; }
        set { myRoleData.RoleType = value; }
    }

    public int Sex
    {
        get { return myRoleData.Sex; }
        set { myRoleData.Sex = value; }
    }

    public int[] DressingModels
    {
        get { return myRoleData.DressingModels; }
    }

    public bool isBackPackFull()
    {
        return HeroBackpack.GetEmptySlotNum() == 0;
    }

    public void BeginHangOn()
    {
        mHangOn = true;
    }

    public void EndHangOn()
    {
        mHangOn = false;
    }

    /// <summary>The role menu opens only in the city, with no hang-on fight running.</summary>
    public bool EnableRoleMenu()
    {
        return InCity && !mHangOn;
    }

    /// <summary>
    /// The attribute sources changed (equipment, fashion, upgrades, training, feathers): the fight
    /// power moves by the change of the bonuses they add to the hero's attributes since the last
    /// update, and the screens that show it redraw.
    /// </summary>
    public void UpdateAttrData()
    {
        int bonus = 0;
        for (int i = 0; i < (int)AttrForUI.UI_MAXNUM; i++)
        {
            bonus += AttrData.GetUIAttr((AttrForUI)i) - AttrData.GetUIAttr((AttrForUI)i, false);
        }
        mFightPower += bonus - mPowerBonus;
        mPowerBonus = bonus;
        RaiseAttrChanged(E_ATTR_DATA.POWER);
    }

    /// <summary>
    /// The hero's skills changed: a skill that became active since the last update is told as a
    /// new skill (the first update after entering only counts them).
    /// </summary>
    public void UpdateHeroSkill()
    {
        int active = 0;
        foreach (PSkill skill in myRoleData.PlayerSkill)
        {
            if (skill != null && skill.m_bSkillActive)
            {
                active++;
            }
        }
        bool gotNew = mActiveSkillNum >= 0 && active > mActiveSkillNum;
        mActiveSkillNum = active;
        if (gotNew && onGotNewSkill != null)
        {
            onGotNewSkill();
        }
    }

    /// <summary>The models the hero is drawn with: the weapon of its dress models and the wing's model part.</summary>
    public void RefreshPlayerModel()
    {
        WeaponID = myRoleData.DressingModels[(int)EPOS.EPOS_WEAPON];
        ItemBase wing = myRoleData.WingID > 0 ? GameConfig.Instance.ItemDatabase.FindItemByID(myRoleData.WingID) : null;
        WingModelID = wing != null ? wing.eqpartID : 0;
    }

    /// <summary>
    /// Sells a backpack item (the whole stack when all is set, else one). In a net game the server
    /// sells it (CostMoneyAndOther 18: the item's UID and template id) and its reply updates the
    /// pack; offline the item leaves the pack and its price is added to the gold.
    /// </summary>
    public void SellItem(InvGameItem item, bool all)
    {
        if (item == null || item.baseItem == null)
        {
            return;
        }
        if (Game.Instance.m_GameMode == GameMode.MODE_NET)
        {
            NetLogic.Instance.CostMoneyAndOther(18, item.ItemUID, item.baseItem.uid);
            return;
        }
        int num = all ? item.m_ItemNum : 1;
        if (num <= 0)
        {
            num = 1;
        }
        item.m_ItemNum -= num;
        if (item.m_ItemNum <= 0)
        {
            int index = HeroBackpack.Items.IndexOf(item);
            if (index >= 0)
            {
                HeroBackpack.Items[index] = null;
            }
        }
        Gold += item.baseItem.SellPrice * num;
    }

    /// <summary>Offline one-key sell: every backpack equipment of the given quality.</summary>
    public void OneKeySell(int quality)
    {
        foreach (InvGameItem item in HeroBackpack.Items.ToArray())
        {
            if (item != null && item.IsEquipment() && item.ItemQuality == quality)
            {
                SellItem(item, true);
            }
        }
    }

    /// <summary>Offline one-key sell of the rest: every backpack equipment of white quality.</summary>
    public void OneKeySellOther()
    {
        OneKeySell((int)Quality.White);
    }

    /// <summary>Net one-key sell: the ticked qualities go to the server as one bit mask.</summary>
    public void NetOnceSell(int rankFlags)
    {
        NetLogic.Instance.OneKeySell(rankFlags);
    }

    /// <summary>Puts a skill in one of the custom skill slots; the frame saves them on close.</summary>
    public void SetSlotSkill(int index, PSkill skill)
    {
        if (skill == null || index < 0 || index >= myRoleData.m_SelectedSkill.Length)
        {
            return;
        }
        myRoleData.m_SelectedSkill[index] = skill.m_nSkillID;
    }
}

/// <summary>The hero's data as the server sends it at login.</summary>
public class RoleDataRaw
{
    public long RoleID;
    public string RoleName = string.Empty;
    public int RoleType = 1;
    public int Sex;
    public int Level = 1;
    public int HP = 100;
    public int MaxHP = 100;
    public int MP = 100;
    public int MaxMP = 100;
    public int Gem;
    public string IconName = string.Empty;
    public string GuildName = string.Empty;
    public int[] DressingModels = new int[8];
    public int mVIPLevel;
    public int Payment;
    public int WingID;
    public int currMission;
    public int NewItemUNIID;
    /// <summary>Set on the local master player's own role data: no name plate is built for it.</summary>
    public bool IsMaster;
    /// <summary>Colour (hex, as in NGUI colour tags) of the role's name over its character.</summary>
    public string RoleNameColor = "ffffff";

    /// <summary>Worn equipment, indexed by ItemBase.Slot - 1.</summary>
    public InvGameItem[] Equipments = new InvGameItem[10];
    /// <summary>Worn fashion items by the item's SetIndex (EQslot - 2): 0 head, 1 body ... 5 shoes.</summary>
    public InvGameItem[] FashionEquipments = new InvGameItem[6];
    public InvGameItem wingFashion;
    /// <summary>The feathers the hero owns (an empty slot is null) and those set in the wing's sockets.</summary>
    public List<InvGameItem> m_Feathers = new List<InvGameItem>();
    public InvGameItem[] EquippedFeathers = new InvGameItem[6];
    /// <summary>Items received while the backpack was full.</summary>
    public List<InvGameItem> TempBackpackItems = new List<InvGameItem>();
    /// <summary>Soul level and star per SoulStoneManager.SoulStonePos.</summary>
    public int[] mSoulUpdate = new int[SoulStoneManager.SoulStonePosNum];
    public int[] mSoulUpdateStar = new int[SoulStoneManager.SoulStonePosNum];
    /// <summary>Training levels by SkillTraining id; made by SkillManager.InitHeroSkill.</summary>
    public int[] mSkillTraining;
    /// <summary>The hero's skills, one per SkillManager slot.</summary>
    public PSkill[] PlayerSkill = NewSkills(SkillManager.SlotNum);
    /// <summary>The skill ids in the custom skill slots, 0 for an empty slot.</summary>
    public int[] m_SelectedSkill = new int[4];
    public int m_nSkillLeftStar;
    public Dictionary<int, GuildPersonalSkill> m_GuildOpenSkill = new Dictionary<int, GuildPersonalSkill>();
    public Dictionary<int, GuildPersonalSkill> m_GuildTrainning = new Dictionary<int, GuildPersonalSkill>();
    /// <summary>Times each VIP action was used today (index 5: soul catches); null until the server sends them.</summary>
    public int[] m_VIPActionTimes;
    public HeroPeerage mHeroPeerage = new HeroPeerage();

    private static PSkill[] NewSkills(int num)
    {
        PSkill[] skills = new PSkill[num];
        for (int i = 0; i < num; i++)
        {
            skills[i] = new PSkill();
        }
        return skills;
    }

    public int getCurrMission()
    {
        return currMission;
    }

    /// <summary>The hero's skill of this id, or null.</summary>
    public PSkill GetSkill(int skillID)
    {
        foreach (PSkill skill in PlayerSkill)
        {
            if (skill != null && skill.m_nSkillID == skillID)
            {
                return skill;
            }
        }
        return null;
    }

    /// <summary>Stores a skill in the place of the hero's skill with the same id.</summary>
    public void SetSkill(PSkill skill)
    {
        for (int i = 0; i < PlayerSkill.Length; i++)
        {
            if (PlayerSkill[i] != null && PlayerSkill[i].m_nSkillID == skill.m_nSkillID)
            {
                PlayerSkill[i] = skill;
                return;
            }
        }
    }
}

/// <summary>The hero's account-level values: name, guild and VIP.</summary>
public class RoleLoginData
{
    public long RoleID;
    public string Name = string.Empty;
    public int guildID = -1;
    public string guildName = string.Empty;
    public int guildDuty;
    public int guildDonateTime;
    public int viplevel;
    public int GuildcCrrency;
    /// <summary>The role's class, level and sex and its dress models by EPOS, as the role list gives them.</summary>
    public int RoleType;
    public int Level;
    public int Sex;
    public int[] LoginModelIDs = new int[6];

    public void Clear()
    {
        RoleID = 0;
        Name = string.Empty;
        guildID = -1;
        guildName = string.Empty;
        guildDuty = 0;
        guildDonateTime = 0;
        viplevel = 0;
        GuildcCrrency = 0;
    }
}

/// <summary>
/// The hero's attributes. Each source of attribute bonuses (skills, equipped feathers)
/// registers a callback; an attribute is the sum of the base value and every callback's part.
/// </summary>
public class HeroAttrData
{
    public delegate int AttrCallback(ItemAddAttr attr);

    public AttrCallback onAttrCallback;
    public AttrCallback onBaseAttrCallback;

    public readonly Dictionary<AttrForUI, int> baseAttr = new Dictionary<AttrForUI, int>();
    public readonly int[] gamePoint = new int[3];

    private static int Sum(AttrCallback callbacks, ItemAddAttr attr)
    {
        int total = 0;
        if (callbacks != null)
        {
            foreach (AttrCallback cb in callbacks.GetInvocationList())
            {
                total += cb(attr);
            }
        }
        return total;
    }

    /// <summary>The shown value of an attribute; percent values come scaled by 100.</summary>
    public int GetUIAttr(AttrForUI type, bool withBonus = true)
    {
        int value;
        baseAttr.TryGetValue(type, out value);
        if (withBonus && System.Enum.IsDefined(typeof(ItemAddAttr), (int)type))
        {
            value += Sum(onAttrCallback, (ItemAddAttr)(int)type) + Sum(onBaseAttrCallback, (ItemAddAttr)(int)type);
        }
        return value;
    }

    public int GetHeroAttack()
    {
        return GetUIAttr(AttrForUI.UI_ATTACK_POWER);
    }

    public int GetHeroGamePoint(int index)
    {
        return gamePoint[index];
    }
}
