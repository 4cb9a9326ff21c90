/*
 * The wing screen: the hero's wing (name, level, quality, upgrade chance and gold) and the wing an
 * upgrade gives, the feathers set in the wing's sockets and those in the feather pack. Upgrade asks
 * the server when WingManager allows it (its refusals show as tips); a feather's tip puts it on or
 * takes it off. The screen redraws when the wing changes or an upgrade is answered.
 */
using UnityEngine;

public class WingFrame : IFrame
{
    public UILabel lb_Name;
    public UILabel lb_Level;
    public UILabel lb_Quality;
    public UILabel lb_Chance;
    public UILabel lb_Gold;
    public UILabel lb_Next;
    public UIEventListener btn_Upgrade;
    public UIEventListener btn_Close;
    /// <summary>The wing's feather sockets.</summary>
    public UIFeatherSlot[] sockets;
    /// <summary>The slots of the feather pack.</summary>
    public UIFeatherSlot[] pack;

    public override void OnLoad()
    {
        base.OnLoad();
        for (int i = 0; i < sockets.Length; i++)
        {
            sockets[i].slot = i;
            sockets[i].socket = true;
        }
        for (int i = 0; i < pack.Length; i++)
        {
            pack[i].slot = i;
        }
        btn_Upgrade.onClick += OnUpgrade;
        btn_Close.onClick += delegate(GameObject go) { CommonUIManager.Instance.HideTop(); };
        WingManager.MyWingManager.onUpdateWing += Refresh;
        WingManager.MyWingManager.onWingReturn += OnWingReturn;
    }

    void OnDestroy()
    {
        WingManager.MyWingManager.onUpdateWing -= Refresh;
        WingManager.MyWingManager.onWingReturn -= OnWingReturn;
    }

    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        if (active)
        {
            Refresh();
        }
    }

    void OnUpgrade(GameObject go)
    {
        if (WingManager.MyWingManager.m_bIsCanUpgrade)
        {
            WingManager.MyWingManager.ApplyUpgradeWing();
        }
    }

    void OnWingReturn(bool success)
    {
        if (!success)
        {
            UIFontEffectManager.AddFontEffect("WingUpgradeFailed");
        }
        Refresh();
    }

    void Refresh()
    {
        WingManager wm = WingManager.MyWingManager;
        lb_Name.text = wm.WingName != null ? Localization.Localize(wm.WingName) : string.Empty;
        lb_Level.text = Localization.Localize("Lv") + "." + wm.WingLevel;
        lb_Quality.text = "[" + InvGameItem.GetItemColorHex(wm.WingQuality) + "]" + Localization.Localize("Quality" + wm.WingQuality) + "[-]";
        lb_Chance.text = wm.WingChance + "%";
        lb_Gold.text = wm.WingCostGold.ToString();
        int lv = 0;
        InvGameItem next = wm.WingNextLv(ref lv);
        lb_Next.text = next != null ? next.name + " " + Localization.Localize("Lv") + "." + lv : string.Empty;
    }
}
