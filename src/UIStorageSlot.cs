using UnityEngine;

/// <summary>
/// UI representation of a storage item slot.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	/// <summary>
	/// Reference to the inventory instance.
	/// </summary>

	public UIItemStorage storage;

	/// <summary>
	/// Index of the storage slot that the item slot is observing.
	/// </summary>

	public int slot = 0;

	/// <summary>
	/// Watches storage index slot; with no storage set, the slot shows nothing.
	/// </summary>
	protected override InvGameItem observedItem { get { return (storage != null) ? storage.GetItem(slot) : null; } }

	protected override InvGameItem Replace (InvGameItem item)
	{
		// With no storage set, the offered item is handed back unchanged.
		return (storage != null) ? storage.Replace(slot, item) : item;
	}
}
