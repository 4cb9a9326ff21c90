/*
 * The guild boss's loot: one GuildBossItem row per loot gift of GuildManager.m_BossGift, each with
 * its roll button, the player's roll and the best roll; the rows left over are hidden. GuildManager
 * opens it with the reply of the boss's opening and again with the reply of each roll.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuildBossFrame : IFrame
{
    public GuildBossItem[] items;

    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        if (active)
        {
            List<GuildBossGift> gifts = GuildManager.Instance.m_BossGift;
            for (int i = 0; i < items.Length; i++)
            {
                items[i].gameObject.SetActive(i < gifts.Count);
                items[i].m_Index = i;
                items[i].m_GuildBossGift = i < gifts.Count ? gifts[i] : null;
                items[i].RefreshItem();
            }
        }
    }
}
