/*
 * Drives one rune seal slot row. Assigning Item rebuilds the row from the item's extra attributes,
 * and index picks one of three states. If index is below the attribute count, the row shows that
 * attribute, its roll range or a MAX tag, and a lock checkbox. If index equals the count, the row
 * shows the open-slot button; rows past the count show nothing. Confirming the open prompt asks
 * RefreshManager to open slot index + 1 and refreshes the open frame. The owner sets index and
 * frame, and index must be set before Item because the setter refreshes at once.
 */
using UnityEngine;

public class UIFuwenRefreshElement : MonoBehaviour
{
    public UIEventListener btn_open;                // 開啟鎖洞
    public GameObject check;                        // 囚印鎖定
    public GameObject infor;                        // 囚印屬性

    /// <summary>
    /// Used by the open-slot callbacks and by IsCanCheck; null hides the whole row in Refresh.
    /// </summary>
    private InvGameItem item = null;
    public InvGameItem Item 
    {
        set 
        {
            // Setting Item refreshes immediately, so index must already hold this row's position
            // when this runs.
            item = value;
            Refresh();
        }
    }

    [HideInInspector]
    public ItemFuwenOpenFrame frame = null;         // 歷史數據
    [HideInInspector]
    public UICheckbox radio = null;                 // 加鎖
    [HideInInspector]
    public int index;                               // 索引

    void Start()
    {
        init();
    }

    private void init()
    {
        if (null != btn_open)
        {
            btn_open.onClick += OnOpenSlot;
        }
    }

    #region 囚印洞
    /// <summary>
    /// Returns false whenever the checkbox object is hidden, which Refresh does for every row
    /// without an attribute; otherwise it follows radio, which must be assigned by then.
    /// </summary>
    public bool IsLock
    {
        get
        {
            if (!check.activeSelf)
            {
                return false;
            }

            return radio.isChecked;
        }
    }

    public bool EnbaleCheck
    {
        get
        {
            if (!check.activeSelf)
                return false;

            return radio.isChecked;
        }
        set { }
    }

    /// <summary>
    /// Records into the owner's history only once frame has started its logic and the toggle became
    /// checked; unchecking records nothing.
    /// </summary>
    void OnActivate(bool check)
    {
        if (null != frame && frame.StartLogic && check)
        {
            frame.AddHostory(this);
        }
    }

    /// <summary>
    /// Unlike IsLock, this tests the radio's own object rather than check, and returns false when
    /// radio was never assigned.
    /// </summary>
    public bool IsChecked
    {
        get
        {
            if (null != radio)
            {
                return radio.gameObject.activeSelf && radio.isChecked;
            }
            return false;
        }
    }

    void OnOkOpenSlot(object[] args)
    {
        // Slot numbers sent to RefreshManager are one-based: the row at index 2 opens slot 3.
        RefreshManager.MyRefreshManager.OpenSealSlot(item, index + 1);
        // The frame is fetched again rather than taken from the frame field, so the refresh still
        // happens when that field was never assigned.
        ItemFuwenOpenFrame temp = CommonUIManager.Instance.GetFrame(ID_FRAME.ID_ITEM_FUWEN_OPEN_FRAME) as ItemFuwenOpenFrame;
        if (null != temp)
        {
            temp.Refresh();
        }
    }

    void OnOpenSlot(GameObject go)
    {
        if (item == null)
        {
            return;
        }
        // The gem cost is the single format argument of the OpenSealSlot message; OnOkOpenSlot
        // runs only when the player confirms.
        int nGemNum = RefreshManager.MyRefreshManager.GetOpenSealSlotNeedGem(item);
        MessageBox.Show("tip", "OpenSealSlot", new string[] { nGemNum.ToString() }, null, OnOkOpenSlot, null, true);
    }

    /// <summary>
    /// 是否是可锁的部分
    /// </summary>
    public bool IsCanCheck
    {
        get
        {
            if (item == null)
            {
                return false;
            }
            // Only rows that already hold an extra attribute can be locked; with 2 attributes,
            // indexes 0 and 1 return true and index 2 returns false.
            if (index < item.m_ExAttr.Count)
            {
                return true;
            }
            return false;
        }
    }

    void Refresh()
    {
        if (item == null)
        {
            this.gameObject.SetActive(false);
        }
        else 
        {
            this.gameObject.SetActive(true);
            if (index < item.m_ExAttr.Count)
            {
                infor.SetActive(true);
                UIKeyValue uk = infor.GetComponentInChildren<UIKeyValue>();
                if (uk == null)
                {
                    // Without a UIKeyValue child the method stops here, leaving the button and
                    // checkbox as they were before.
                    return;
                }
                ExtraAttr extraAttr = item.m_ExAttr[index];
                string s = ExtraAttr.GetMaxQualityColorHex(item.ItemQuality);
                uk.key.Key = EquipPropertyDefine.Instance.getEquipPropertyName((int)extraAttr.m_Index);
                // The mSealAttr arrays share the slot index with m_ExAttr. A roll equal to m_nMax
                // shows MAX; otherwise the current range is appended, e.g. "+35 (20-40)".
                if (item.mSealAttr.m_nMax[index] == extraAttr.m_Attr)
                {
                    uk.value.text = "[" + extraAttr.GetQualityColorHex() + "]" + "+" + extraAttr.m_Attr.ToString() + "[-]" + "[" + s + "] (MAX)[-]";
                }
                else
                {
                    uk.value.text = "[" + extraAttr.GetQualityColorHex() + "]" + "+" + extraAttr.m_Attr.ToString() + "[-]" + "[" + s + "] (" + item.mSealAttr.m_nThisMin[index].ToString() + "-" + item.mSealAttr.m_nThisMax[index].ToString() + ")" + "[-]";
                }

                btn_open.gameObject.SetActive(false);
                uk.key.gameObject.GetComponent<UILabel>().color = extraAttr.QualityColor;
                check.SetActive(true);
            }
            else if (item.m_ExAttr.Count == index)
            {
                // Only the first empty slot offers opening. With 3 attributes, index 3 shows the
                // button and index 4 shows nothing.
                btn_open.gameObject.SetActive(true);
                check.SetActive(false);
                infor.SetActive(false);
            }
            else
            {
                btn_open.gameObject.SetActive(false);
                check.SetActive(false);
                infor.SetActive(false);
            }
        }
    }
    #endregion
}
