/*
 * Keeps at most one instantiated prefab as a child of this transform. Attaching a different prefab
 * replaces the old child, and attaching null just removes it.
 */
using UnityEngine;

//--------------------------------
// Sample script showing how prefabs can be attached to the attachment points.
//--------------------------------

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	public InvBaseItem.Slot slot;

	GameObject mPrefab;
	GameObject mChild;

	public GameObject Attach(GameObject prefab)
	{
		// Attaching the same prefab again keeps the existing child rather than creating a
		// duplicate.
		if (mPrefab != prefab)
		{
			mPrefab = prefab;

			if (mChild != null)
			{
				Destroy(mChild);
			}

			if (mPrefab != null)
			{
				Transform t = transform;
				mChild = Instantiate(mPrefab, t.position, t.rotation);

				Transform c = mChild.transform;
				// Parenting comes first so that the zero position, identity rotation and unit
				// scale that follow are relative to the attachment point.
				c.parent = t;
				c.localPosition = Vector3.zero;
				c.localRotation = Quaternion.identity;
				c.localScale = Vector3.one;
			}
		}
		return mChild;
	}
}
