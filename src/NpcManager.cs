/*
 * The NPCs of the current scene, by NPC id (each NPC object adds itself while it exists), and the
 * hero's automatic run to one of them: the hero's nav agent is sent to the NPC, the movement
 * listeners are told (the main screen closes its menu) and, when asked, the open screens close.
 */
using System.Collections.Generic;
using UnityEngine;

public class NpcManager
{
    private static NpcManager mInstance;

    public static NpcManager Instance()
    {
        if (mInstance == null)
        {
            mInstance = new NpcManager();
        }
        return mInstance;
    }

    private readonly Dictionary<int, GameObject> m_Npcs = new Dictionary<int, GameObject>();

    public void AddNpc(int npcId, GameObject npc)
    {
        m_Npcs[npcId] = npc;
    }

    public void RemoveNpc(int npcId)
    {
        m_Npcs.Remove(npcId);
    }

    /// <summary>
    /// Runs the hero to the NPC; false when the NPC is not in the scene or the hero has no nav
    /// agent. bHideUI closes the open screens first.
    /// </summary>
    public bool AutoRunToNpc(int npcId, bool bHideUI)
    {
        GameObject npc;
        if (!m_Npcs.TryGetValue(npcId, out npc) || npc == null || Hero.MyHero.heroObj == null)
        {
            return false;
        }
        NavMeshAgent agent = Hero.MyHero.heroObj.GetComponent<NavMeshAgent>();
        if (agent == null)
        {
            return false;
        }
        if (bHideUI && CommonUIManager.Instance != null)
        {
            CommonUIManager.Instance.HideAll();
        }
        agent.enabled = true;
        agent.SetDestination(npc.transform.position);
        if (Hero.OnStartMove != null)
        {
            Hero.OnStartMove();
        }
        return true;
    }
}
