/*
 * One award box of the arena ranking screen (HeroListFrame); it knows its position among the
 * screen's award boxes.
 */
using UnityEngine;

public class UIFightRangeAwardSlot : MonoBehaviour
{
    public int slot;
}
