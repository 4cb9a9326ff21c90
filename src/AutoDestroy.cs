/*
 * Gives a spawned effect back to the pool m_LifeTime seconds after it was shown (each time it is
 * taken from the pool again, the time starts anew).
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour
{
    public float m_LifeTime = 2f;
    private float m_EndTime;

    void OnEnable()
    {
        m_EndTime = Time.time + m_LifeTime;
    }

    void Update()
    {
        if (Time.time >= m_EndTime)
        {
            ObjectPool.poolHandle.DestroyObject(gameObject);
        }
    }
}
