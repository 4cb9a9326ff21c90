/*
 * The package (backpack) screen: its slots show the hero's backpack items, slot i the item at
 * index i. RefreshHint redraws its hint: the full-pack mark shows while the hero's backpack has no
 * empty slot.
 */
using UnityEngine;

public class PackageFrame : IFrame
{
    public GameObject go_FullHint;
    public UIStorageSlot[] slots;

    public override void OnLoad()
    {
        base.OnLoad();
        for (int i = 0; i < slots.Length; i++)
        {
            slots[i].slot = i;
        }
    }

    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        if (active)
        {
            RefreshHint();
        }
    }

    public void RefreshHint()
    {
        if (go_FullHint != null)
        {
            go_FullHint.SetActive(Hero.MyHero.isBackPackFull());
        }
    }
}
