// Stand-in for NGUI's inventory example InvEquipment: the items worn in each slot, shown on attachment points.
using System.Reflection;
using UnityEngine;

public class InvEquipment : MonoBehaviour
{
    InvGameItem[] mItems;

    public InvGameItem Equip(InvGameItem item)
    {
        if (item == null || item.baseItem == null) return null;
        return Replace(item.baseItem.slot, item);
    }

    // Puts the item in the slot and returns what was there; an item made for another slot is handed back.
    public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
    {
        InvBaseItem baseItem = item?.baseItem;
        if (slot == InvBaseItem.Slot.None || (baseItem != null && baseItem.slot != slot)) return item;
        int i = (int)slot - 1;
        if (mItems == null) mItems = new InvGameItem[System.Enum.GetValues(typeof(InvBaseItem.Slot)).Length - 1];
        InvGameItem prev = mItems[i];
        mItems[i] = item;
        // The game's InvAttachmentPoint lives in Assembly-CSharp, so it is reached by reflection.
        foreach (MonoBehaviour ip in GetComponentsInChildren<MonoBehaviour>())
        {
            if (ip.GetType().Name != "InvAttachmentPoint") continue;
            if (!Equals(ip.GetType().GetField("slot")?.GetValue(ip), slot)) continue;
            ip.GetType().GetMethod("Attach", BindingFlags.Instance | BindingFlags.Public)?.Invoke(ip, new object[] { baseItem?.attachment });
        }
        return prev;
    }

    public InvGameItem GetItem(InvBaseItem.Slot slot)
    {
        if (slot == InvBaseItem.Slot.None || mItems == null) return null;
        return mItems[(int)slot - 1];
    }
}
