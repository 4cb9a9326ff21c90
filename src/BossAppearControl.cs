/*
 * A boss's entrance: while it plays (m_Duration seconds from the object's enabling) BossAppearing
 * is true, and chasing monsters hold still (MonsterAI.UpdateAiFollowAttack).
 */
using UnityEngine;

public class BossAppearControl : MonoBehaviour
{
    public static bool BossAppearing = false;

    public float m_Duration = 3f;

    void OnEnable()
    {
        BossAppearing = true;
        Invoke("EndAppear", m_Duration);
    }

    void OnDisable()
    {
        CancelInvoke("EndAppear");
        BossAppearing = false;
    }

    private void EndAppear()
    {
        BossAppearing = false;
    }
}
