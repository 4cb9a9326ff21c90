/*
 * The hero's fashion: whether fashion (and the fashion wing) is shown, the fashion sets, and
 * wearing or taking off a fashion item. ApplyEquipFashion asks the server in a net game (its reply
 * applies the change) and applies it at once offline: the item goes to (or leaves) the role's
 * fashion place (FashionEquipments by the item's set index, or the wing fashion), its attributes
 * count while worn, and onRefreshDummy redraws the models.
 */
using System.Collections.Generic;

public class FashionManager
{
    public delegate void VoidDelegate();

    private static FashionManager mInstance;

    public static FashionManager MyFashionManager
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new FashionManager();
            }
            return mInstance;
        }
    }

    /// <summary>Whether the worn fashion (and the fashion wing) is shown on the hero.</summary>
    public static bool m_bShowFashion = true;
    public static bool ShowFashionState = true;

    public event VoidDelegate onRefreshDummy;

    /// <summary>The fashion sets, each with its items, from SetConfig.</summary>
    public List<SingleSet> m_CurrentSet = new List<SingleSet>();

    /// <summary>The item whose wearing the server was asked for.</summary>
    private InvGameItem m_PendingItem;
    private bool m_PendingEquip;

    public FashionManager()
    {
        foreach (SetConfig cfg in SetConfig.dic.Values)
        {
            SingleSet set = new SingleSet();
            set.m_SetId = cfg.nSetId;
            foreach (int id in cfg.Items)
            {
                InvGameItem item = InvGameItem.NetCreateNewItem(id, 0);
                if (item != null)
                {
                    set.Equipments.Add(item);
                }
            }
            m_CurrentSet.Add(set);
        }
    }

    public void ApplyEquipFashion(InvGameItem item, bool equip)
    {
        if (item == null || item.baseItem == null)
        {
            return;
        }
        if (Game.Instance.NetWorkOk())
        {
            m_PendingItem = item;
            m_PendingEquip = equip;
            NetLogic.Instance.EquipFashion(item.ItemUID, equip);
            if (GlobalTools.Instance.onShaLou != null)
            {
                GlobalTools.Instance.onShaLou(true);
            }
            return;
        }
        EquipFashion(item, equip);
    }

    /// <summary>The server's answer to ApplyEquipFashion: return code 0 applies the change.</summary>
    public void OnEquipFashionReturn(int returnCode)
    {
        if (GlobalTools.Instance.onShaLou != null)
        {
            GlobalTools.Instance.onShaLou(false);
        }
        InvGameItem item = m_PendingItem;
        m_PendingItem = null;
        if (returnCode != 0 || item == null)
        {
            UIFontEffectManager.AddFontEffect("EquipFashionFailed");
            return;
        }
        EquipFashion(item, m_PendingEquip);
    }

    public void EquipFashion(InvGameItem item, bool equip)
    {
        RoleDataRaw role = Hero.MyHero.myRoleData;
        if (item.baseItem.type == ItemBase.Type.E_ITEM_WING || item.baseItem.slot == ItemBase.Slot.Wing || item == role.wingFashion)
        {
            if (role.wingFashion != null && role.wingFashion != item)
            {
                Wear(role.wingFashion, false);
            }
            role.wingFashion = equip ? item : null;
            Hero.MyHero.EquipWingModelID = equip ? item.baseItem.eqpartID : 0;
        }
        else
        {
            int index = item.SetIndex;
            if (index >= 0 && index < role.FashionEquipments.Length)
            {
                InvGameItem old = role.FashionEquipments[index];
                if (equip)
                {
                    if (old != null && old != item)
                    {
                        Wear(old, false);
                    }
                    role.FashionEquipments[index] = item;
                }
                else if (old == item)
                {
                    role.FashionEquipments[index] = null;
                }
            }
        }
        Wear(item, equip);
        Hero.MyHero.UpdateAttrData();
        if (onRefreshDummy != null)
        {
            onRefreshDummy();
        }
    }

    private static void Wear(InvGameItem item, bool equip)
    {
        if (item.m_bEquipped == equip)
        {
            return;
        }
        item.m_bEquipped = equip;
        if (equip)
        {
            Hero.MyHero.AttrData.onBaseAttrCallback += item.GetBaseAttrData;
            Hero.MyHero.AttrData.onAttrCallback += item.GetAttrData;
        }
        else
        {
            Hero.MyHero.AttrData.onBaseAttrCallback -= item.GetBaseAttrData;
            Hero.MyHero.AttrData.onAttrCallback -= item.GetAttrData;
        }
    }
}
