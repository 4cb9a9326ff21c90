/*
 * Shows its object for lifeTime seconds from Reset, then hides it: used for one-shot effects.
 */
using UnityEngine;

public class AutoHide : MonoBehaviour
{
    public float lifeTime = 1.0f;
    private float mTime;

    public void Reset()
    {
        mTime = 0f;
        gameObject.SetActive(true);
    }

    void Update()
    {
        mTime += Time.deltaTime;
        if (mTime >= lifeTime)
        {
            gameObject.SetActive(false);
        }
    }
}
