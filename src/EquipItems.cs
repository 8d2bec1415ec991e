using UnityEngine;

/// <summary>
/// TESTING CODE
/// </summary>
[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			// Equipment that we're supposed to put the items into
			InvEquipment equipment = GetComponent<InvEquipment>();
			// An equipment component is added if the object has none.
			if (equipment == null) equipment = gameObject.AddComponent<InvEquipment>();

			// The upper bound is exclusive, so quality is 0 to 11.
			int max = 12;

			// For every item specified with an ID
			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int itemID = itemIDs[i];
				InvBaseItem template = InvDatabase.FindByID(itemID);

				// Unknown IDs are logged and skipped; the rest are still equipped.
				if (template != null)
				{
					InvGameItem item = new InvGameItem(itemID, template);
					item.quality = (InvGameItem.Quality)Random.Range(0, max);
					item.itemLevel = NGUITools.RandomRange(template.minItemLevel, template.maxItemLevel);
					equipment.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + itemID);
			}
		}

		// The component removes itself after one pass, so the items are equipped only once.
		Destroy(this);
	}
}
