/*
 * The attack button of the fight screen; ForceUpdate asks it to redraw its skill at its next
 * update.
 */
using UnityEngine;

public class UIAttackSlot : MonoBehaviour
{
    public bool ForceUpdate;
}
