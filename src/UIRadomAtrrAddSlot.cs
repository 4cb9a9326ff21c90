/*
 * A row of the pre-fight panel that offers a random attribute bonus; the panel holds these rows
 * only.
 */
using UnityEngine;

public class UIRadomAtrrAddSlot : MonoBehaviour
{
}
