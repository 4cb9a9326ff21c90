/*
 * An item template: the kind, the equipment slot, the quality, the limits and the per-level stat
 * tables of one item id, made from its row of the item table (itemconfig). Every InvGameItem
 * refers to one; GameConfig.Instance.ItemDatabase hands them out by id.
 */
using System;

[Serializable]
public class ItemBase
{
    /// <summary>Where an item is worn. Equipment arrays are indexed by slot - 1.</summary>
    public enum Slot
    {
        None = 0,
        Weapon = 1,
        Head = 2,
        Body = 3,
        Shoulder = 4,
        Hands = 5,
        Belt = 6,
        Shoes = 7,
        Neck = 8,
        Ring = 9,
        Medal = 10,
        /// <summary>A wing fashion: worn as the role's wing fashion.</summary>
        Wing = 11,
    }

    /// <summary>The item kinds, with the numbers of the item table's type column.</summary>
    public enum Type
    {
        E_ITEM_EQUIPMENT = 1,
        E_ITEM_GEM = 2,
        E_ITEM_SOUL = 3,
        E_ITEM_SEAL = 4,
        E_ITEM_FEATHER = 5,
        E_ITEM_PETSKILL = 6,
        E_ITEM_SKILLBOOK = 8,
        E_ITEM_GEM_ORANGE = 10,
        E_ITEM_FEATHER_ORANGE = 11,
        E_ITEM_FASHION = 20,
        E_ITEM_FASHION_SET = 21,
        E_ITEM_WING = 30,
    }

    public int uid;
    public string name;
    public string description;
    public string iconName;
    public Type type;
    public Slot slot;
    /// <summary>The slot the item goes in: an equipment slot, or a feather's socket index.</summary>
    public Slot EQslot;
    public int quality;
    public int itemLevel;
    public int limitlevel;
    /// <summary>Bit mask of the role classes that may use the item: bit RoleType - 1.</summary>
    public int limitrole;
    public int numberOfStack;
    public int actionID;
    public int SellType;
    public int SellPrice;
    /// <summary>Rule id in the extra-attribute tables, -1 for none.</summary>
    public int CreateRule;
    /// <summary>For fashion items, the id of the set they belong to.</summary>
    public int Broadcast;
    public int EffectTime;
    /// <summary>The model part id that the item dresses.</summary>
    public int eqpartID;
    public int LearnSkillID;
    public int ExtraAtkMin;
    public int ExtraAtkMax;
    public int ExtraHPMin;
    public int ExtraHPMax;
    public int[] atkValue;
    public int[] defValue;
    public int[] HpValue;
    public int[] AllRes;
    public int[] FireRes;
    public int[] ColdRes;
    public int[] LightRes;
    public int[] PoisonRes;
    public int[] critical;
    public int[] dodge;

    public ItemBase(itemconfig cfg)
    {
        uid = cfg.uid;
        name = cfg.name;
        description = cfg.description;
        iconName = cfg.iconName;
        type = (Type)cfg.type;
        slot = (Slot)cfg.slot;
        EQslot = (Slot)cfg.EQslot;
        quality = cfg.quality;
        itemLevel = cfg.itemLevel;
        limitlevel = cfg.limitlevel;
        limitrole = cfg.limitrole;
        numberOfStack = cfg.numberOfStack;
        actionID = cfg.actionID;
        SellType = cfg.SellType;
        SellPrice = cfg.SellPrice;
        CreateRule = cfg.CreateRule;
        Broadcast = cfg.Broadcast;
        EffectTime = cfg.EffectTime;
        eqpartID = cfg.eqpartID;
        LearnSkillID = cfg.LearnSkillID;
        ExtraAtkMin = cfg.ExtraAtkMin;
        ExtraAtkMax = cfg.ExtraAtkMax;
        ExtraHPMin = cfg.ExtraHPMin;
        ExtraHPMax = cfg.ExtraHPMax;
        atkValue = cfg.atkValue;
        defValue = cfg.defValue;
        HpValue = cfg.HpValue;
        AllRes = cfg.AllRes;
        FireRes = cfg.FireRes;
        ColdRes = cfg.ColdRes;
        LightRes = cfg.LightRes;
        PoisonRes = cfg.PoisonRes;
        critical = cfg.critical;
        dodge = cfg.dodge;
    }

    /// <summary>A copy of the template, for an item whose own values differ from it.</summary>
    public ItemBase Clone()
    {
        return (ItemBase)MemberwiseClone();
    }

    /// <summary>The model part that an equipment slot dresses; other slots give None.</summary>
    public static EquipPart ConvertFromSlot(Slot slot)
    {
        switch (slot)
        {
            case Slot.Head:
                return EquipPart.Head;
            case Slot.Body:
                return EquipPart.Body;
            case Slot.Shoulder:
                return EquipPart.Shoulder;
            case Slot.Hands:
                return EquipPart.Hands;
            case Slot.Belt:
                return EquipPart.Belt;
            case Slot.Shoes:
                return EquipPart.Shoes;
            case Slot.Weapon:
                return EquipPart.Weapon;
        }
        return EquipPart.None;
    }
}
