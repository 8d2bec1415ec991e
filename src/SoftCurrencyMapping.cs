/*
 * Static lookups from a bunny decal or a character model to the soft currency item that sells it.
 * Both return INVALID_ITEM for any value that has no case here, such as INVALID_SKIN or any
 * unlisted model. A new decal or vehicle therefore needs its own case to map to a purchasable
 * item.
 */
using UnityEngine;

public static class SoftCurrencyMapping
{
	public static SoftCurrencyItem GetDecalCurrencyItem(BunnyBodyDecals p_decal)
	{
		// For example, Pirate maps to PirateSkin, while a decal missing from this switch falls to
		// the default and ends at INVALID_ITEM.
		switch (p_decal)
		{
		case BunnyBodyDecals.Heart:
			return SoftCurrencyItem.HeartsSkin;
		case BunnyBodyDecals.Pirate:
			return SoftCurrencyItem.PirateSkin;
		case BunnyBodyDecals.VillainMask:
			return SoftCurrencyItem.VillainMaskSkin;
		case BunnyBodyDecals.Flames:
			return SoftCurrencyItem.FlamesSkin;
		case BunnyBodyDecals.Spots:
			return SoftCurrencyItem.SpotsSkin;
		case BunnyBodyDecals.Stripe:
			return SoftCurrencyItem.StripeSkin;
		case BunnyBodyDecals.WindSuit:
			return SoftCurrencyItem.WindSuitSkin;
		default:
			break;
		}
		return SoftCurrencyItem.INVALID_ITEM;
	}

	public static SoftCurrencyItem GetVehicleCurrencyItem(CharacterModels p_model)
	{
		switch (p_model)
		{
		case CharacterModels.BunnyHoverboard:
			return SoftCurrencyItem.BunnyHoverboard;
		case CharacterModels.BunnyHelicopter:
			return SoftCurrencyItem.BunnyHelicopter;
		case CharacterModels.BroomBunny:
			return SoftCurrencyItem.BroomBunny;
		case CharacterModels.RocketBunny:
			return SoftCurrencyItem.RocketBunny;
		case CharacterModels.DragonBunny:
			return SoftCurrencyItem.DragonBunny;
		case CharacterModels.BunnyWings:
			return SoftCurrencyItem.BunnyWings;
		case CharacterModels.BunnyBook:
			return SoftCurrencyItem.BunnyBook;
		case CharacterModels.BunnyCarpet:
			return SoftCurrencyItem.BunnyCarpet;
		case CharacterModels.ATV:
			return SoftCurrencyItem.ATV;
		case CharacterModels.JetPack:
			return SoftCurrencyItem.JetPack;
		case CharacterModels.TimeMachine:
			return SoftCurrencyItem.TimeMachine;
		default:
			break;
		}
		return SoftCurrencyItem.INVALID_ITEM;
	}
}
