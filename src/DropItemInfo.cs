/*
 * A dropped item lying in the scene (on the item layer): the item's id and whether it is still
 * in its drop jump, during which it cannot be picked up. It jumps for m_JumpTime seconds after
 * it appears.
 */
using UnityEngine;

public class DropItemInfo : MonoBehaviour
{
    public int m_ItemID;
    public bool m_jumping = false;
    public float m_JumpTime = 0.5f;

    void OnEnable()
    {
        m_jumping = m_JumpTime > 0f;
        if (m_jumping)
        {
            Invoke("EndJump", m_JumpTime);
        }
    }

    private void EndJump()
    {
        m_jumping = false;
    }
}
