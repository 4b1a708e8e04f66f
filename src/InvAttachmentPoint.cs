using UnityEngine;

/// <summary>
/// Convenience script that should be attached to attachment points on a model.
/// </summary>

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	public InvBaseItem.Slot slot;

	GameObject mPrefab;
	GameObject mChild;

	/// <summary>
	/// Attach the specified prefab to a model bone, parenting it to the attachment point.
	/// Before adding a new model, the previous one is destroyed first.
	/// </summary>

	public GameObject Attach (GameObject prefab)
	{
		// Passing the current prefab again keeps and returns the existing child. A null prefab
		// removes the child and attaches nothing.
		if (mPrefab != prefab)
		{
			mPrefab = prefab;

			if (mChild != null) Destroy(mChild);

			if (mPrefab != null)
			{
				var t = transform;
				mChild = Instantiate(mPrefab, t.position, t.rotation) as GameObject;
				var cTrans = mChild.transform;
				cTrans.parent = t;
				// The local transform is reset after parenting, so the model matches the point's
				// pose and takes the point's scale.
				cTrans.localPosition = Vector3.zero;
				cTrans.localRotation = Quaternion.identity;
				cTrans.localScale = Vector3.one;
			}
		}
		return mChild;
	}
}
