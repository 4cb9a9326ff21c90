/*
 * The hero's automatic run to an NPC of the current scene, which the NPC map's entries ask for.
 * No scene of the game places an NPC object, so there is none to run to: the hero stays and the
 * open screens stay open.
 */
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

    /// <summary>Runs the hero to the NPC; false when the NPC is not in the scene.</summary>
    public bool AutoRunToNpc(int npcId, bool bHideUI)
    {
        return false;
    }
}
