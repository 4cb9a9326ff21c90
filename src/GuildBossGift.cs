/*
 * One guild boss loot row: the gift (a GiftConfig id), the player's own roll (0 before rolling)
 * and the best roll with its player (empty name while nobody has rolled).
 */
using System.Collections.Generic;

public class GuildBossGift
{
    public int m_GiftID;
    public int m_MyPoint;
    public int m_HighestPoint;
    public string m_PlayerName = string.Empty;

    /// <summary>The gift's items, one per item of its GiftConfig row; none for an unknown gift.</summary>
    public List<InvGameItem> GetGiftItem()
    {
        List<InvGameItem> items = new List<InvGameItem>();
        if (GiftConfig.dic.ContainsKey(m_GiftID))
        {
            GiftConfig gift = GiftConfig.dic[m_GiftID];
            for (int i = 0; i < gift.ItemID.Length; i++)
            {
                int num = i < gift.ItemNum.Length ? gift.ItemNum[i] : 1;
                items.Add(InvGameItem.createNewItem(gift.ItemID[i], num, 0));
            }
        }
        return items;
    }
}
