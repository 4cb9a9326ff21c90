/*
 * The world boss's damage ranking, a part of the world boss screens (the entry screen, whose Rank
 * button asks for it, and the room's screen): a row per player of the last list the server sent
 * (WorldBossManager.m_PlayerInfo) with rank, name and damage; the rows past it are hidden. It
 * redraws whenever a list comes.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIWorldBossRank : MonoBehaviour
{
    public UIHeroListSlot[] slots;

    void Awake()
    {
        WorldBossManager.MyWorldBossManager.onRefreshPlayerInfo += Refresh;
    }

    void Start()
    {
        Refresh();
    }

    void OnDestroy()
    {
        WorldBossManager.MyWorldBossManager.onRefreshPlayerInfo -= Refresh;
    }

    void Refresh()
    {
        List<WorldBossPlayer> players = WorldBossManager.MyWorldBossManager.m_PlayerInfo;
        for (int i = 0; i < slots.Length; i++)
        {
            bool show = i < players.Count;
            slots[i].gameObject.SetActive(show);
            if (show)
            {
                slots[i].lb_cols[0].text = players[i].m_nRank.ToString();
                slots[i].lb_cols[1].text = players[i].m_Name;
                slots[i].lb_cols[2].text = players[i].m_nDamage.ToString();
            }
        }
    }
}
