/*
 * The item templates by id: FindItemByID makes the ItemBase of an item-table row the first time
 * it is asked for and hands the same one out afterwards; null for an id the table lacks.
 */
using System.Collections.Generic;

public class ItemDatabase
{
    private readonly Dictionary<int, ItemBase> items = new Dictionary<int, ItemBase>();

    public ItemBase FindItemByID(int id)
    {
        ItemBase item;
        if (items.TryGetValue(id, out item))
        {
            return item;
        }
        itemconfig cfg;
        if (!itemconfig.dic.TryGetValue(id, out cfg))
        {
            return null;
        }
        item = new ItemBase(cfg);
        items[id] = item;
        return item;
    }
}
