/*
 * The small row of buttons shown over a picked guild member (bless, expel, promote ...); Hide
 * closes it when a member operation's reply arrives.
 */
using UnityEngine;

public class UIUpperLayerBtns : MonoBehaviour
{
    public static UIUpperLayerBtns instance;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public static void Hide()
    {
        if (instance != null)
        {
            instance.gameObject.SetActive(false);
        }
    }
}
