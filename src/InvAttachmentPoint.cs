/*
 * Keeps at most one pooled instance of a prefab as a child of this transform. Attach does nothing
 * when given the prefab it already holds. Otherwise it returns the old child to ObjectPool, spawns
 * the new prefab, parents it here with zero local position and rotation and unit scale, and
 * returns it.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	public ItemBase.Slot slot;

	GameObject mPrefab;
	GameObject mChild;

    /// <summary>
    /// Instantiate the specified item and attach it to this object.
    /// </summary>

    public  GameObject Attach (GameObject prefab)
	{
		if (mPrefab != prefab)
        {
            mPrefab = prefab;

            if (mChild != null)
            {
                ObjectPool.poolHandle.DestroyObject(mChild,false);
                mChild = null;
            }

            if (mPrefab != null)
            {
                Transform t = transform;
                mChild = ObjectPool.poolHandle.CreateObject(mPrefab, t.position, t.rotation) as GameObject;
                Transform c = mChild.transform;
                c.parent = t;
                c.localPosition = Vector3.zero;
                c.localRotation = Quaternion.identity;
                c.localScale = Vector3.one;
            }
        }
        return mChild;
	}

   

}
