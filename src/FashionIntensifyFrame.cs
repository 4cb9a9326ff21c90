/*
 * Upgrade screen for a costume item: OnActive picks the hero's first fashion equipment as the
 * target when it is an equipped head item, the upgrade button sends that target to the upgrade
 * manager, and the store button opens the mall and then passes it parameter 1. The upgrade's item
 * slots show the target and its next level.
 */
using UnityEngine;

public class FashionIntensifyFrame : IFrame {

    public UIEventListener btn_Plus;
    public UIEventListener btn_Intensify;
    public UIEventListener btn_FashionStore;
    public GameObject go_Fx;
    /// <summary>
    /// Static, so the target is shared by all instances and stays from an earlier opening when
    /// OnActive's checks fail.
    /// </summary>
    public static InvGameItem itemToIntensify;




    protected override void Start()
    {
        base.Start();
        go_Fx.SetActive(false);
        

        btn_Plus.onClick += delegate(GameObject go)
        {
        };

        btn_Intensify.onClick += delegate(GameObject go)
        {
            // Nothing is sent until a target has been picked.
            if (itemToIntensify == null)
                return;

            ItemUpgradeManager.MyItemUpgradeManager.UpgradeItem(itemToIntensify);

        };
        btn_FashionStore.onClick += delegate(GameObject go)
        {
            CommonUIManager.Instance.ShowUI(ID_FRAME.ID_MALL_FRAME, OnMallFrame, false);
        };
        ItemUpgradeManager.MyItemUpgradeManager.onUpgradeSuccess += PlayFx;
        ItemUpgradeManager.MyItemUpgradeManager.onUpgradeSuccess += ShowLevelUp;

    }

    void OnMallFrame()
    {

            // Runs as ShowUI's callback, once the mall frame can be fetched with GetFrame.
            IFrame frame = CommonUIManager.Instance.GetFrame(ID_FRAME.ID_MALL_FRAME);
            frame.SetParam(1);
    }

    void OnDestroy()
    {
        ItemUpgradeManager.MyItemUpgradeManager.onUpgradeSuccess -= PlayFx;
        ItemUpgradeManager.MyItemUpgradeManager.onUpgradeSuccess -= ShowLevelUp;
    }

    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        go_Fx.SetActive(false);
        
        FashionIntensifyFrame ff = CommonUIManager.Instance.GetFrame(ID_FRAME.ID_FASHION_INTENSIFY_FRAME) as FashionIntensifyFrame;
        if (ff != null && ff.bActive && Hero.MyHero.myRoleData.FashionEquipments[0] != null)
        {
            ItemBase.Slot s = Hero.MyHero.myRoleData.FashionEquipments[0].baseItem.slot;

            if (s == ItemBase.Slot.Head && Hero.MyHero.myRoleData.FashionEquipments[0].m_bEquipped)
            {
                itemToIntensify = Hero.MyHero.myRoleData.FashionEquipments[0];
            }
        }
        ShowLevelUp();
    }

    void PlayFx()
    {
    }

    // The upgrade's slots show the target and what one more level makes of it (none at the cap).
    void ShowLevelUp()
    {
        UIOrangeLUItem.Item = itemToIntensify;
        UIOrangeLUResult.Item = itemToIntensify != null && !itemToIntensify.UpgradeMax ? InvGameItem.NetCreateNewItem(itemToIntensify.baseItem.uid, itemToIntensify.ItemUID, itemToIntensify.m_nItemUpgradeLevel + 1) : null;
    }
}
