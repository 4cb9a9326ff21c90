/*
 * Base of the components that take the messages of an animation (its clip events call them by
 * name on the object): Speak, sent when a speaking clip reaches its line.
 */
using UnityEngine;

public class AnimateMsgAccepter : MonoBehaviour
{
    public virtual void Speak()
    {
    }
}
