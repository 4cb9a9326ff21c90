/*
 * Base of every item slot on the screens. Each frame that IsUpdate allows, UpdateItem redraws the
 * slot when the observed item changed: the count label (above 1), the quality frame and the icon.
 * A click gives OnSingleClick, a second click within DoubleClickTime OnDoublecClick. Dragging
 * lifts the item (Replace(null)) into the shared dragged item and shows it at the cursor; a drop
 * or a click on a slot that takes it puts it there with Replace and carries on what comes off.
 */
using UnityEngine;

public abstract class UIItemSlot : MonoBehaviour
{
    public const float DoubleClickTime = 0.3f;

    public UISprite icon;
    public UISprite qualityMask;
    public UISprite lockMask;
    public UILabel label;
    public Vector3 iconOffset = Vector3.zero;

    /// <summary>The item being dragged from one slot to another, shared by all slots.</summary>
    protected static InvGameItem mDraggedItem;
    /// <summary>The slot the dragged item was lifted from.</summary>
    protected static UIItemSlot mDraggedItemOldPosition;

    /// <summary>The item the slot shows now.</summary>
    protected InvGameItem mItem;
    private float mLastClick = -1f;

    protected abstract InvGameItem observedItem { get; }

    public virtual InvGameItem ObservedItem
    {
        get { return observedItem; }
    }

    /// <summary>Puts an item in the slot and gives back what it held (null lifts the item out).</summary>
    protected abstract InvGameItem Replace(InvGameItem item, bool drag);

    /// <summary>Whether an item the hero cannot use is tinted.</summary>
    protected virtual bool IsColorMask()
    {
        return true;
    }

    protected virtual bool CanDrag
    {
        get { return true; }
    }

    public virtual bool IsLock()
    {
        return false;
    }

    public virtual int GetSlotType()
    {
        return (int)SlotType.SLOT_BAG;
    }

    public virtual bool IsCanDrop()
    {
        return true;
    }

    protected virtual bool IsUpdate()
    {
        return true;
    }

    protected virtual void OnSingleClick()
    {
    }

    protected virtual void OnDoublecClick()
    {
    }

    /// <summary>Where a tooltip for this slot is shown.</summary>
    public Vector3 m_pos
    {
        get { return transform.position; }
    }

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
        if (IsUpdate())
        {
            UpdateItem();
        }
        bool locked = IsLock();
        if (lockMask != null)
        {
            lockMask.enabled = locked;
        }
    }

    /// <summary>The quality frame of a quality; white items have none.</summary>
    public static string GetItemMaskName(int quality)
    {
        switch ((Quality)quality)
        {
            case Quality.Green:
                return "Green";
            case Quality.Blue:
                return "Blue";
            case Quality.Violet:
                return "Violet";
            case Quality.Orange:
                return "Orange";
            case Quality.Gold:
                return "Yellow";
            case Quality.Red:
                return "Red";
        }
        return "";
    }

    protected virtual void UpdateItem()
    {
        InvGameItem item = observedItem;
        if (mItem == item)
        {
            return;
        }
        mItem = item;
        ItemBase itemb = item != null ? item.baseItem : null;

        if (label != null)
        {
            label.text = item != null && item.m_ItemNum > 1 ? item.m_ItemNum.ToString() : "";
        }

        if (qualityMask != null)
        {
            string masksName = item != null ? GetItemMaskName(item.ItemQuality) : "";
            qualityMask.enabled = masksName != "";
            if (masksName != "")
            {
                qualityMask.spriteName = masksName;
            }
        }

        if (icon != null)
        {
            if (itemb == null)
            {
                icon.enabled = false;
            }
            else
            {
                if (icon.spriteName != itemb.iconName)
                {
                    icon.spriteName = itemb.iconName;
                    GameConfig.Instance.IconSet.FindAtlasBySpriteName(itemb.iconName, OnSlotIconLoaded);
                }
                icon.enabled = true;
                bool usable = !IsColorMask() || item.ItemLimitLevel <= Hero.MyHero.Level;
                icon.color = usable ? Color.white : Color.red;
                icon.transform.localPosition = iconOffset;
            }
        }
    }

    private void OnSlotIconLoaded(UIAtlas atlas, string spriteName)
    {
        if (icon != null)
        {
            icon.atlas = atlas;
            icon.spriteName = spriteName;
        }
    }

    void OnClick()
    {
        if (mDraggedItem != null)
        {
            OnDrop(null);
            return;
        }
        float now = Time.realtimeSinceStartup;
        if (mLastClick >= 0f && now - mLastClick <= DoubleClickTime)
        {
            mLastClick = -1f;
            OnDoublecClick();
        }
        else
        {
            mLastClick = now;
            OnSingleClick();
        }
    }

    void OnDrag(Vector2 delta)
    {
        if (mDraggedItem == null && CanDrag && !IsLock() && observedItem != null)
        {
            mDraggedItemOldPosition = this;
            mDraggedItem = Replace(null, true);
            if (mDraggedItem != null && icon != null)
            {
                UICursor.Set(icon.atlas, icon.spriteName);
            }
        }
    }

    void OnDrop(GameObject go)
    {
        if (mDraggedItem == null || !IsCanDrop())
        {
            return;
        }
        mDraggedItem = Replace(mDraggedItem, true);
        if (mDraggedItem == null)
        {
            mDraggedItemOldPosition = null;
            UICursor.Clear();
        }
    }
}
