/*
 * The hero's automatic run to an NPC of the current scene, which the NPC map's entries ask for.
 * The NPCs are the scene's content, which is not in the project: an NPC's object is known by its
 * id as the active object of the scene named by the NPC's id (NpcMap's NpcId, e.g. "1010"). The
 * hero walks to it on his navigation agent; with no such object he stays.
 */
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

    /// <summary>Runs the hero to the NPC, hiding the open screens with bHideUI; false when the NPC is not in the scene.</summary>
    public bool AutoRunToNpc(int npcId, bool bHideUI)
    {
        GameObject npc = GameObject.Find(npcId.ToString());
        if (npc == null)
        {
            return false;
        }
        if (bHideUI)
        {
            CommonUIManager.Instance.HideAll();
        }
        Hero.MyHero.heroObj.GetComponent<NavMeshAgent>().SetDestination(npc.transform.position);
        return true;
    }
}
