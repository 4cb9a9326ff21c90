/*
 * A shop screen: UpdateItems hands it the goods of one page (item, price, currency), the kind of
 * shop and the NPC; it shows one row per good under itemRoot (the item's name and its price).
 */
using System.Collections.Generic;
using UnityEngine;

public class StoreFrame : IFrame
{
    public enum STORE_TYPE
    {
        MY_LEVEL,
    }

    public GameObject itemRoot;

    public List<SellItem> m_Items = new List<SellItem>();
    public STORE_TYPE m_StoreType;
    public int m_NpcId;

    public void UpdateItems(List<SellItem> items, STORE_TYPE type, int npcId)
    {
        m_Items = items != null ? items : new List<SellItem>();
        m_StoreType = type;
        m_NpcId = npcId;
        if (itemRoot == null)
        {
            return;
        }
        foreach (Transform child in itemRoot.transform)
        {
            Destroy(child.gameObject);
        }
        for (int i = 0; i < m_Items.Count; i++)
        {
            SellItem sell = m_Items[i];
            ItemBase item = GameConfig.Instance.ItemDatabase.FindItemByID(sell.ItemID);
            GameObject go = NGUITools.AddChild(itemRoot);
            go.name = "Item" + i;
            UILabel label = go.AddComponent<UILabel>();
            label.text = (item != null ? Localization.Localize(item.name) : sell.ItemID.ToString()) + " " + sell.ItemCost;
        }
    }
}
