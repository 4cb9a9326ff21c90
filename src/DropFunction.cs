/*
 * The drops lying in the scene (every scene holds one, GameSceneManager). Drop lays an item that a
 * monster dropped on the ground: a DropItemInfo on the item layer (SceneObjType.SOT_ITEM), where
 * the hero's pet looks for drops to run to (MonsterAI.CheckPickUpItem). On every NetworkController
 * tick, a drop that has ended its jump and lies within m_PickUpRange of the hero or of his pet out
 * is picked up (once the copy is cleared, wherever it lies): the pickup goes to the server
 * (NetLogic.GetItem, a monster's drop), whose answer gives the hero the item, and the drop leaves
 * the scene.
 */
using UnityEngine;

public class DropFunction : MonoBehaviour
{
    public static DropFunction instance;

    /// <summary>The item layer, whose mask is SceneObjType.SOT_ITEM.</summary>
    private const int ItemLayer = 13;

    /// <summary>
    /// How near the hero or his pet must come to a drop to pick it up: the reach of the hero's
    /// strike, so that the drop of a monster he strikes down where it stands is his.
    /// </summary>
    public float m_PickUpRange = 3f;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>Lays an item on the ground at position; it jumps before it can be picked up.</summary>
    public DropItemInfo Drop(int itemID, Vector3 position)
    {
        GameObject go = new GameObject("Drop" + itemID);
        go.layer = ItemLayer;
        go.transform.parent = transform;
        go.transform.position = position;
        go.AddComponent<BoxCollider>();
        DropItemInfo info = go.AddComponent<DropItemInfo>();
        info.m_ItemID = itemID;
        return info;
    }

    public void FixedUpdateDropFunction()
    {
        PlayerController hero = Hero.MyHero.m_Controller;
        if (hero == null)
        {
            return;
        }
        GameObject pet = hero.PetOutside != null ? hero.PetOutside.PetObj : null;
        MonsterCreator creator = CopyManager.MyCopyManager.m_MonsterCreator;
        bool lying = false;
        foreach (DropItemInfo drop in GetComponentsInChildren<DropItemInfo>())
        {
            if (!drop.m_jumping && (creator.m_bLeaveWhenDropsIn || Near(drop, hero.gameObject) || Near(drop, pet)))
            {
                NetLogic.Instance.GetItem(E_ItemType.DROP_ITEM, drop.m_ItemID);
                // Out of the scene at once, so that no later tick picks it up again.
                drop.gameObject.SetActive(false);
                Destroy(drop.gameObject);
            }
            else
            {
                lying = true;
            }
        }
        creator.CheckLeave(lying);
    }

    private bool Near(DropItemInfo drop, GameObject collector)
    {
        return collector != null && Vector3.Distance(drop.transform.position, collector.transform.position) <= m_PickUpRange;
    }
}
