/*
 * Removes its object when signalled (MonsterAI.DieAniEnd / EndDisappear, at the end of a death):
 * after m_DelayTime seconds the object goes back to the pool, or is destroyed if the pool did not
 * make it.
 */
using UnityEngine;

public class DestroyObject : MonoBehaviour
{
    public float m_DelayTime = 0f;

    public void OnSignal()
    {
        if (m_DelayTime > 0f)
        {
            Invoke("Remove", m_DelayTime);
        }
        else
        {
            Remove();
        }
    }

    private void Remove()
    {
        ObjectPool.poolHandle.DestroyObject(gameObject);
    }
}
