/*
 * One of the hero's packs (backpack, feathers, souls, seals, gems, pet skills): rows x cols slots
 * over a list of items in which an empty slot is null. AddItem stacks an item onto a stack of the
 * same template while the stack has room, then puts the rest in the first empty slot; it answers
 * false when the pack is full. A pack may be given a lookup (mGetItemByUID) that finds an item by
 * its UID elsewhere, e.g. among the role's feathers.
 */
using System.Collections.Generic;

public class HeroBasePack
{
    public enum BackpackType
    {
        BackPack,
        WingPack,
        SoulPack,
        SealPack,
        GemPack,
        PetSkillPack,
    }

    public delegate InvGameItem GetItemByUID(int uid);

    public GetItemByUID mGetItemByUID;

    public BackpackType Type;
    public int Rows;
    public int Cols;

    private readonly List<InvGameItem> mItems;

    public HeroBasePack(BackpackType type, int rows, int cols, List<InvGameItem> items)
    {
        Type = type;
        Rows = rows;
        Cols = cols;
        mItems = items != null ? items : new List<InvGameItem>();
        while (mItems.Count < SlotNum)
        {
            mItems.Add(null);
        }
    }

    public int SlotNum
    {
        get { return Rows * Cols; }
    }

    /// <summary>The slots, an empty one null.</summary>
    public List<InvGameItem> Items
    {
        get { return mItems; }
    }

    public InvGameItem GetItemByIndex(int index)
    {
        if (index < 0 || index >= mItems.Count)
        {
            return null;
        }
        return mItems[index];
    }

    public int GetEmptySlotNum()
    {
        int num = 0;
        for (int i = 0; i < SlotNum && i < mItems.Count; i++)
        {
            if (mItems[i] == null)
            {
                num++;
            }
        }
        return num;
    }

    /// <summary>How many items of a template the pack holds, over all its stacks.</summary>
    public int CountItemNum(int itemID)
    {
        int num = 0;
        foreach (InvGameItem item in mItems)
        {
            if (item != null && item.baseItem != null && item.baseItem.uid == itemID)
            {
                num += item.m_ItemNum;
            }
        }
        return num;
    }

    public bool AddItem(InvGameItem item)
    {
        if (item == null || item.baseItem == null)
        {
            return false;
        }
        if (item.IsStackable())
        {
            foreach (InvGameItem stack in mItems)
            {
                if (item.m_ItemNum <= 0)
                {
                    return true;
                }
                if (stack != null && stack != item && stack.baseItem != null && stack.baseItem.uid == item.baseItem.uid
                    && stack.m_ItemNum < item.baseItem.numberOfStack)
                {
                    int room = item.baseItem.numberOfStack - stack.m_ItemNum;
                    int moved = room < item.m_ItemNum ? room : item.m_ItemNum;
                    stack.m_ItemNum += moved;
                    item.m_ItemNum -= moved;
                }
            }
            if (item.m_ItemNum <= 0)
            {
                return true;
            }
        }
        for (int i = 0; i < SlotNum; i++)
        {
            if (mItems[i] == null)
            {
                mItems[i] = item;
                return true;
            }
        }
        return false;
    }

}
