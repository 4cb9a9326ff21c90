/*
 * Presents one gem bag slot whose item is read live from the hero's gem pack at this slot's index,
 * with dragging, colour masking and locking all turned off. While the gem conversion frame is
 * open, a single click shows a tooltip with a PutIn action. A double click on a stone puts it in
 * directly. Putting in fires the manager's unequip and equip callbacks around Replace, records the
 * stack count to convert, and resets the frame's chosen amount to 1.
 */
using UnityEngine;

public class UIGemBagSlot : UIStorageSlot
{
    #region 攬接的裝備和數據
    protected override InvGameItem observedItem
    {
        get
        {
            // Nothing is cached; every read goes to the pack, so the slot follows pack changes
            // without a refresh call.
            return SocketGemManager.MySocketGemManager.m_HeroGemPack.GetItemByIndex(slot);
        }
    }

    public override InvGameItem ObservedItem
    {
        get
        {
            return SocketGemManager.MySocketGemManager.m_HeroGemPack.GetItemByIndex(slot);
        }
    }
    #endregion

    #region 裝備的格子料做遮罩
    protected override bool IsColorMask()
    {
        return false;
    }
    #endregion

    #region 可拖拽嗎
    protected override bool CanDrag
    {
        get
        {
            return false;
        }
    }
    #endregion

    private void OnOkSale(object[] args)
    {
        Hero.MyHero.SellItem(mItem, true);
    }

    public override bool IsLock()
    {
        return false;
    }

    #region 點x的處理
    protected override void OnSingleClick()
    {
        if (ObservedItem != null)
        {
            // When the conversion frame is missing or inactive, a click does nothing.
            IFrame temp = CommonUIManager.Instance.GetFrame(ID_FRAME.ID_GEM_CONVERSION_FRAME);
            if ((null != temp) && temp.bActive)
            {
                //軒轅辯石分解
                ToolTipManager.instance.ShowToolTip(m_pos, true, true, observedItem, new Callback[] { this.OnInherit }, new string[] { "PutIn" });
            }
        }
    }
    #endregion

    #region 左鍵雙擊的處理
    protected override void OnDoublecClick()
    {
        if (observedItem != null)
        {
            //點擊放入軒轅辯石分解框
            IFrame temp = CommonUIManager.Instance.GetFrame(ID_FRAME.ID_GEM_CONVERSION_FRAME);
            // A double click skips the tooltip, but only for items whose base type is stone.
            if ((null != temp) && temp.bActive
                && (observedItem.baseItem.type == GameDefine_Globe.ITEM_TYPE.STONE))
            {
                OnInherit();
            }
        }
    }
    #endregion

    #region 放入坑位
    private void OnInherit()
    {
        //將此背包石頭放入坑中
        if (SocketGemManager.MySocketGemManager.onUnEquipItem != null)
        {
            SocketGemManager.MySocketGemManager.onUnEquipItem();
        }
        if (SocketGemManager.MySocketGemManager.onEquipItem != null)
        {
            SocketGemManager.MySocketGemManager.onEquipItem();
        }

        // The whole stack size is recorded as needConvertItemNum, while the frame's chosen amount
        // is reset to 1 after Replace.
        SocketGemManager.MySocketGemManager.needConvertItemNum = observedItem.m_ItemNum;
        SocketGemManager.MySocketGemManager.Replace(observedItem, slot);
        // onEquipItem fires both before and after Replace, so listeners run against the state on
        // either side of the swap.
        if (SocketGemManager.MySocketGemManager.onEquipItem != null)
        {
            SocketGemManager.MySocketGemManager.onEquipItem();
        }
        // 設置需要分解的數量為1
        GemConversionFrame.MyGemConversionFrame.ItemNum = 1;
    }
    #endregion
}
