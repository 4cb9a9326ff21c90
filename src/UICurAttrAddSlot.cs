/*
 * A row of the pre-fight panel that shows an attribute bonus already bought; the panel holds
 * these rows only.
 */
using UnityEngine;

public class UICurAttrAddSlot : MonoBehaviour
{
}
