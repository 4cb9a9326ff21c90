/*
 * Lets the player set gems into the sockets of a chosen costume item. ShowInsert picks the slot to
 * inspect, and OnSlotChange, fired by that slot and by the gem manager, re-reads the observed
 * item; both feed ShowInserNum, which shows one gem widget per socket and hides the rest. OnActive
 * redraws the hero dummy and resets the view to no slot, and ShowEffect reuses one hidden effect
 * instance made in Start.
 */
using UnityEngine;

public class FashionInsetFrame : IFrame
{

    public UIEquipmentSlot selectSlot = null;
    public UIDimandSlot[] dimands = null;
    public GameObject FxGo = null;
    GameObject fxInstance = null;
    public InGameDummy dummy = null;
    public UILocalize loc_Des = null;
    protected override void Start()
    {
        // Hides every gem widget before any item is chosen.
        ShowInserNum(0, null);
        selectSlot.OnSlotChange += OnSlotChange;
        SocketGemManager.MySocketGemManager.onChangeEqGems += OnSlotChange;
        UIEquipmentSlot[] slotlist = GetComponentsInChildren<UIEquipmentSlot>();

        foreach (UIEquipmentSlot i in slotlist)
        {
            i.equipFrame = this;
        }

        fxInstance = NGUITools.CreateGameObject(FxGo, transform);
        fxInstance.SetActive(false);
        base.Start();
    }

    void OnDestroy()
    {
        SocketGemManager.MySocketGemManager.onChangeEqGems -= OnSlotChange;
    }


    public override void ShowEffect(Vector3 pos)
    {

        AutoHide hide = fxInstance.GetComponent<AutoHide>();
        if (null == hide)
        {
            hide = fxInstance.AddComponent<AutoHide>();
        }

        hide.Reset();
        fxInstance.transform.localScale = Vector3.one;
        fxInstance.transform.position = pos;
        Vector3 pos_ = fxInstance.transform.localPosition;
        // Fixes the local z at -40 after placing the effect at the world position.
        pos_.z = -40;
        fxInstance.transform.localPosition = pos_;
        NGUITools.ReSetGo(fxInstance);
    }


    /// <summary>
    /// The first num widgets are bound to equip.mSocket[i] and their index, the rest hidden; e.g.
    /// num 2 with four widgets shows 0 and 1 and hides 2 and 3. A null equip hides all, and a num
    /// above the widget count is cut to that count.
    /// </summary>
    void ShowInserNum(int num, InvGameItem equip)
    {
        for (int i = 0; i < dimands.Length; i++)
        {
            if (i < num && equip != null)
            {
                dimands[i].gameObject.SetActive(true);

                dimands[i].insertItem = equip.mSocket[i];
                dimands[i].equip = equip;
                dimands[i].slot = i;
            }
            else
            {
                dimands[i].gameObject.SetActive(false);
            }
        }
    }

    public void ShowInsert(ItemBase.Slot slot)
    {
        // The slot is assigned before ObservedItem is read, so the item comes from the new slot.
        selectSlot.slot = slot;
        InvGameItem equip = selectSlot.ObservedItem;
        // With no slot chosen, the description is shown in place of the slot widget.
        if (slot == ItemBase.Slot.None)
        {
            selectSlot.gameObject.SetActive(false);
            loc_Des.gameObject.SetActive(true);
        }
        else
        {
            selectSlot.gameObject.SetActive(true);
            loc_Des.gameObject.SetActive(false);
        }
            

        if (equip == null)
        {
            ShowInserNum(0, null);
            return;
        }

        ShowInserNum(equip.m_SocketNum, equip);
    }
    public void OnSlotChange()
    {
        InvGameItem equip = selectSlot.ObservedItem;
        if (equip == null)
        {
            ShowInserNum(0, null);
            return;
        }

        ShowInserNum(equip.m_SocketNum, equip);
    }
    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        if (active && null != dummy)
        {
            dummy.ClearData();
            int wid = Hero.MyHero.EquipWingModelID;
            if (wid > 0 && FashionManager.m_bShowFashion)
            {
                dummy.SetRoleData(Hero.MyHero.RoleType, Hero.MyHero.Sex, Hero.MyHero.DressingModels, Hero.MyHero.WeaponID, wid);
            }
            else
            {
                dummy.SetRoleData(Hero.MyHero.RoleType, Hero.MyHero.Sex, Hero.MyHero.DressingModels, Hero.MyHero.WeaponID, Hero.MyHero.WingModelID);
            }
            // Each opening starts with no slot chosen.
            ShowInsert(ItemBase.Slot.None);
        }
    }
}
