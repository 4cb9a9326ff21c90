/*
 * The package (backpack) screen. RefreshHint redraws its hint: the full-pack mark shows while the
 * hero's backpack has no empty slot.
 */
using UnityEngine;

public class PackageFrame : IFrame
{
    public GameObject go_FullHint;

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
