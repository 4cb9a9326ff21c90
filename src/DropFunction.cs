/*
 * Removes the expired drops from the scene on every NetworkController tick. The game's drops
 * (DropItemInfo) do not expire, so a tick has nothing to remove.
 */
using UnityEngine;

public class DropFunction : MonoBehaviour
{
    public static DropFunction instance;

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

    public void FixedUpdateDropFunction()
    {
    }
}
