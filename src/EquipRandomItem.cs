using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// TESTING CODE
/// </summary>
[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;
		// Only the first database list is used; if it is empty, the equipment is left unchanged.
		List<InvBaseItem> items = InvDatabase.list[0].items;
		if (items.Count == 0) return;

		// Random.Range excludes the upper bound, so quality is 0 to 11.
		int max = 12;

		// Random item
		int index = Random.Range(0, items.Count);
		InvBaseItem bi = items[index];

		// Create an item
		InvGameItem item = new InvGameItem(index, bi);

		// Random quality
		item.quality = (InvGameItem.Quality)Random.Range(0, max);

		// Random level (max at min level 30)
		item.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);

		// Equip this item
		equipment.Equip(item);
	}
}
