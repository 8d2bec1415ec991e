/*
 * Binds a UI item slot to one slot of an InvEquipment, reading and replacing the item held there.
 */
using UnityEngine;

/// <summary>
/// Item slot that belongs to character's equipment.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;

	protected override InvGameItem observedItem
	{
		get { return (equipment != null) ? equipment.GetItem(slot) : null; }
	}

	protected override InvGameItem Replace (InvGameItem item)
	{
		// With no equipment set, the offered item is handed back unchanged.
		return (equipment != null) ? equipment.Replace(slot, item) : item;
	}
}
