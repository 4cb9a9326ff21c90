/*
 * Holds an array of column labels for one hero list row and has no logic of its own.
 */
using UnityEngine;

public class UIHeroListSlot : MonoBehaviour
{
    public UILabel[] lb_cols;
}
