/*
 * Opening chests (and skill books, which open like a chest): UseChest picks the item to open,
 * ChestBeginRoll asks the server to roll it. The reply names the items won; they are kept in
 * m_RollResult and the treasure screen shows them.
 */
using System.Collections.Generic;

public class ChestManager
{
    private static ChestManager mInstance;

    public static ChestManager MyChestManager
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new ChestManager();
            }
            return mInstance;
        }
    }

    /// <summary>The chest (or skill book) being opened.</summary>
    public InvGameItem m_CurChest;
    /// <summary>The items won by the last roll.</summary>
    public List<InvGameItem> m_RollResult = new List<InvGameItem>();

    public void UseChest(InvGameItem item)
    {
        m_CurChest = item;
    }

    public void ChestBeginRoll(ChestType type)
    {
        if (m_CurChest == null)
        {
            return;
        }
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.UseChest((byte)type, m_CurChest.ItemUID, m_CurChest.baseItem.uid);
        }
    }

    /// <summary>
    /// The server's answer to ChestBeginRoll: with return code 0 the won item ids become
    /// m_RollResult and the treasure screen opens.
    /// </summary>
    public void OnChestRollReturn(int returnCode, int[] itemIDs)
    {
        if (GlobalTools.Instance.onShaLou != null)
        {
            GlobalTools.Instance.onShaLou(false);
        }
        m_RollResult.Clear();
        if (returnCode != 0)
        {
            UIFontEffectManager.AddFontEffect("UseChestFailed");
            return;
        }
        if (itemIDs != null)
        {
            foreach (int id in itemIDs)
            {
                InvGameItem item = InvGameItem.NetCreateNewItem(id, 0);
                if (item != null)
                {
                    m_RollResult.Add(item);
                }
            }
        }
        CommonUIManager.Instance.ShowUI(ID_FRAME.ID_TREASURE_FRAME);
    }
}
