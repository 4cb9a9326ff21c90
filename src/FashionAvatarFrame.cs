/*
 * Shows the hero's avatar in the costume screen and keeps it in step with the show-costume
 * checkbox. Start links every child equipment slot and the wing slot back to this frame, makes a
 * hidden copy of the effect prefab for ShowEffect, and subscribes RefreshPlayer to the fashion
 * manager's refresh event, which OnDestroy removes again. OnActive and RefreshPlayer rebuild the
 * dummy the same way, and the checkbox writes the shared static flag that decides which wing model
 * is drawn.
 */
using UnityEngine;

public class FashionAvatarFrame : IFrame
{
    public UILabel name_label = null;
    public InvEquipment equip = null;
    public GameObject FxGo = null;
    GameObject fxInstance = null;
    public InGameDummy dummy = null;
    public UICheckbox cb_ShowFashion = null;
    protected override void Start()
    {
        UIEquipmentSlot[] slotlist = GetComponentsInChildren<UIEquipmentSlot>();

        foreach (UIEquipmentSlot i in slotlist)
        {
            i.equipFrame = this;
        }

        UIWingFashionSlot wingslot = GetComponentInChildren<UIWingFashionSlot>();
        if (null != wingslot)
        {
            wingslot.equipFrame = this;
        }

        // One effect instance is made here and reused by every ShowEffect call, so ShowEffect
        // relies on Start having run first.
        fxInstance = NGUITools.CreateGameObject(FxGo, transform);
        fxInstance.SetActive(false);

        base.Start();
        FashionManager.MyFashionManager.onRefreshDummy += RefreshPlayer;

        // The checkbox starts from the static flag, so it shows the last choice made on any frame
        // that set it.
        cb_ShowFashion.isChecked = FashionManager.m_bShowFashion;
    }
    void OnDestroy()
    {
        FashionManager.MyFashionManager.onRefreshDummy -= RefreshPlayer;
    }


    public override void ShowEffect(Vector3 pos)
    {
        
        // AutoHide is added on first use only, and later calls reuse and reset the same component.
        AutoHide hide = fxInstance.GetComponent<AutoHide>();

        if (null == hide)
        {
            hide = fxInstance.AddComponent<AutoHide>();
        }

        hide.Reset();

        fxInstance.transform.localScale = Vector3.one;
        fxInstance.transform.position = pos;

        // Keeps the x and y from the world position but fixes the local z at -500.
        Vector3 pos_ = fxInstance.transform.localPosition;
        pos_.z = -500;
        fxInstance.transform.localPosition = pos_;
        NGUITools.ReSetGo(fxInstance);
    }

    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        if (active)
        {
            if (Hero.MyHero.myRoleData != null && name_label.text != Hero.MyHero.myRoleData.RoleName)
            {
                name_label.text = Hero.MyHero.myRoleData.RoleName;
            }
            CommonUIManager.Instance.HideTop();

            if (null != dummy)
            {
                dummy.ClearData();
                int wid = Hero.MyHero.EquipWingModelID;
                // A costume wing id wins only when it is above zero and costumes are shown; e.g.
                // EquipWingModelID 0 falls back to WingModelID even with the checkbox on.
                if (wid > 0 && FashionManager.m_bShowFashion)
                {
                    dummy.SetRoleData(Hero.MyHero.RoleType, Hero.MyHero.Sex, Hero.MyHero.DressingModels, Hero.MyHero.WeaponID, wid);
                }
                else
                {
                    dummy.SetRoleData(Hero.MyHero.RoleType, Hero.MyHero.Sex, Hero.MyHero.DressingModels, Hero.MyHero.WeaponID, Hero.MyHero.WingModelID);
                }
            }
        }
    }

    void RefreshPlayer()
    {
        if (null != dummy)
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
        }
    }

    void OnCheckBoxChange()
    {
        if (cb_ShowFashion.isChecked)
        {
            // Both static flags are set before the dummy is redrawn, since the redraw reads
            // m_bShowFashion.
            FashionManager.m_bShowFashion = true;
            FashionManager.ShowFashionState = true;
            RefreshPlayer();
        }
        else
        {
            FashionManager.m_bShowFashion = false;
            FashionManager.ShowFashionState = false;
            RefreshPlayer();
        }

    }

}
