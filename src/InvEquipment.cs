/*
 * The hero's worn equipment (the role data's Equipments, indexed by slot - 1). Replace wears an
 * item in a slot and gives back the one taken off; a worn item's attributes count in the hero's
 * totals while it is worn. TestTargetToWear tells whether the hero may wear an item.
 */
using UnityEngine;

public class InvEquipment : MonoBehaviour
{
    public delegate void VoidDelegate();

    public VoidDelegate onEquipChanged;

    private static InvGameItem[] Equipments
    {
        get { return Hero.MyHero.myRoleData.Equipments; }
    }

    /// <summary>
    /// Equipment only, of a slot, within the hero's level and of a class bit the hero has.
    /// </summary>
    public bool TestTargetToWear(InvGameItem item)
    {
        if (item == null || !item.IsEquipment() || item.baseItem.slot == ItemBase.Slot.None)
        {
            return false;
        }
        if (item.ItemLimitLevel > Hero.MyHero.Level)
        {
            return false;
        }
        int role = Hero.MyHero.RoleType;
        return role < 1 || ((item.baseItem.limitrole >> (role - 1)) & 1) == 1;
    }

    /// <summary>
    /// Wears item in slot (null takes the worn one off) and returns what came off. An item the
    /// hero may not wear, or one of another slot, is handed back unchanged.
    /// </summary>
    public InvGameItem Replace(ItemBase.Slot slot, InvGameItem item)
    {
        int index = (int)slot - 1;
        if (index < 0 || index >= Equipments.Length)
        {
            return item;
        }
        if (item != null && (item.baseItem.slot != slot || !TestTargetToWear(item)))
        {
            return item;
        }
        InvGameItem trash = Equipments[index];
        if (trash != null)
        {
            trash.m_bEquipped = false;
            Hero.MyHero.AttrData.onBaseAttrCallback -= trash.GetBaseAttrData;
            Hero.MyHero.AttrData.onAttrCallback -= trash.GetAttrData;
        }
        Equipments[index] = item;
        if (item != null)
        {
            item.m_bEquipped = true;
            Hero.MyHero.AttrData.onBaseAttrCallback += item.GetBaseAttrData;
            Hero.MyHero.AttrData.onAttrCallback += item.GetAttrData;
        }
        Hero.MyHero.UpdateAttrData();
        if (onEquipChanged != null)
        {
            onEquipChanged();
        }
        return trash;
    }
}
