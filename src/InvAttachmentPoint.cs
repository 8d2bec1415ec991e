using UnityEngine;

/// <summary>
/// Script used to attach items such as armor/weapons to the the 3D model.
/// Whenever you change this script, don't forget to update InvPlayerEquipment's source code as well.
/// They are linked together for performance reasons.
/// </summary>

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	/// <summary>
	/// Type of item equipment.
	/// </summary>

	public InvBaseItem.Slot slot;

	GameObject mPrefab;
	GameObject mChild;

	/// <summary>
	/// Attach the specified game object to this attachment point, destroying whatever was already attached.
	/// </summary>

	public GameObject Attach (GameObject prefab)
	{
		// Passing the same prefab again does nothing and returns the existing child; passing null
		// destroys the current child.
		if (mPrefab != prefab)
		{
			mPrefab = prefab;

			if (mChild != null) Destroy(mChild);

			if (mPrefab != null)
			{
				Transform t = transform;
				mChild = Instantiate(mPrefab, t.position, t.rotation) as GameObject;
				Transform ct = mChild.transform;
				// After parenting, the local transform is reset so the instance sits exactly on
				// the point at unit scale.
				ct.parent = t;
				ct.localPosition = Vector3.zero;
				ct.localRotation = Quaternion.identity;
				ct.localScale = Vector3.one;
			}
		}
		return mChild;
	}
}
