/*
 * The treasure screen: the items a chest (or skill book) roll gave, one labelled row each under
 * itemRoot, with the kind of roll (type) as its title.
 */
using UnityEngine;

public class TreasureFrame : IFrame
{
    /// <summary>The kind of the roll shown, set before the roll is asked for.</summary>
    public static ChestType type = ChestType.Type_Normal;

    public UILabel lb_title;
    public GameObject itemRoot;

    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        if (active)
        {
            Show();
        }
    }

    private void Show()
    {
        if (lb_title != null)
        {
            lb_title.text = Localization.Localize("Treasure_" + type);
        }
        if (itemRoot == null)
        {
            return;
        }
        foreach (Transform child in itemRoot.transform)
        {
            Destroy(child.gameObject);
        }
        foreach (InvGameItem item in ChestManager.MyChestManager.m_RollResult)
        {
            GameObject go = NGUITools.AddChild(itemRoot);
            go.name = "Item" + item.baseItem.uid;
            UILabel label = go.AddComponent<UILabel>();
            label.text = item.name;
            label.color = item.ItemColor;
        }
    }
}
