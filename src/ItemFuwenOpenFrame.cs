/*
 * The seal screen: one row per attribute slot of the seal being looked at (Item): an open slot's
 * attribute with its range and lock box, the first closed slot's Open button. Refresh redraws the
 * rows; a row whose lock is ticked once the screen is running is added to the history.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemFuwenOpenFrame : IFrame
{
    /// <summary>The number of attribute slots of a seal.</summary>
    public const int SealSlotNum = 3;

    public UIFuwenRefreshElement[] elements;

    /// <summary>The seal item the screen shows.</summary>
    public static InvGameItem Item;

    /// <summary>True while the screen is open and drawn, so that lock ticks count as the player's.</summary>
    public bool StartLogic;

    /// <summary>The rows whose lock the player ticked, in order.</summary>
    [System.NonSerialized]
    public List<UIFuwenRefreshElement> m_History = new List<UIFuwenRefreshElement>();

    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        StartLogic = false;
        if (active)
        {
            m_History.Clear();
            Refresh();
            StartLogic = true;
        }
    }

    public void Refresh()
    {
        if (elements == null)
        {
            return;
        }
        for (int i = 0; i < elements.Length; i++)
        {
            UIFuwenRefreshElement element = elements[i];
            if (element == null)
            {
                continue;
            }
            element.index = i;
            element.frame = this;
            if (element.radio == null && element.check != null)
            {
                element.radio = element.check.GetComponent<UICheckbox>();
                if (element.radio == null)
                {
                    element.radio = element.check.AddComponent<UICheckbox>();
                }
            }
            element.Item = i < SealSlotNum ? Item : null;
        }
    }

    public void AddHostory(UIFuwenRefreshElement element)
    {
        m_History.Add(element);
    }
}
