/*
 * Plain data holder for one shop entry: an ID, a name, a price and an icon stored as strings, plus
 * flags for ownership, equipped, previewing and hard currency use. Every property reads and writes
 * its field directly, with no checks and no change notification.
 */
using System;

using Object = UnityEngine.Object;

public class ShopItem
{

	private int itemId;

	private string itemName;

	private string price;

	private string icon;

	private bool userHasItem;

	private bool isEquipped;

	private bool isPreviewing;

	private bool useHardCurrency;

	public int Id
	{
		get
		{
			return itemId;
		}
		set
		{
			itemId = value;
		}
	}

	public string ItemName
	{
		get
		{
			return itemName;
		}
		set
		{
			itemName = value;
		}
	}

	public string Price
	{
		get
		{
			return price;
		}
		set
		{
			price = value;
		}
	}

	public string Icon
	{
		get
		{
			return icon;
		}
		set
		{
			icon = value;
		}
	}

	public bool UserHasItem
	{
		get
		{
			return userHasItem;
		}
		set
		{
			userHasItem = value;
		}
	}

	public bool Equipped
	{
		get
		{
			return this.isEquipped;
		}
		set
		{
			isEquipped = value;
		}
	}

	public bool IsPreviewing
	{
		get
		{
			return isPreviewing;
		}
		set
		{
			isPreviewing = value;
		}
	}

	public bool UseHardCurrency
	{
		get
		{
			return useHardCurrency;
		}
		set
		{
			useHardCurrency = value;
		}
	}
}
