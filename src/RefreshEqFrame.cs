/*
 * The seal screen that the main screen opens: the slots of the hero's seal pack. A seal's click
 * shows it on the seal slot screen (ItemFuwenOpenFrame), beside this one.
 */
using UnityEngine;

public class RefreshEqFrame : IFrame
{
    public UISealSlot[] slots;
    public UIEventListener btn_Close;

    public override void OnLoad()
    {
        base.OnLoad();
        for (int i = 0; i < slots.Length; i++)
        {
            slots[i].slot = i;
        }
        btn_Close.onClick += delegate(GameObject go) { CommonUIManager.Instance.HideTop(); };
    }
}
