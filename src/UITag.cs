/*
 * Attaches one TAG_FLAG value, set per object, to a GameObject.
 */
using UnityEngine;  

public class UITag : MonoBehaviour {
    public TAG_FLAG tag;
}
