/*
 * Defines purchase identifiers as a small struct wrapping an id string, plus static catalogs of
 * theme, vehicle, skin, player-slot and level items. The implicit string conversion lets every
 * catalog entry be written as a plain literal. Lookup helpers map a game enum or a slot number to
 * its item and fall back to IAP_NO_ITEM, whose id is the empty string, for anything unmatched.
 * ConvertToBigPack maps single level packs to their bundle.
 */
using System;

public struct IAPItem
{
    /// <summary>
    /// A default-constructed IAPItem has a null id, unlike the empty string in IAP_NO_ITEM, so
    /// ToString returns null for it.
    /// </summary>
    public string IAPId;
    public static IAPItem IAP_NO_ITEM = string.Empty;
    public override string ToString()
    {
        return IAPId;
    }

    /// <summary>
    /// Copies the string in as the id without checks, so null or empty strings also produce items.
    /// </summary>
    public static implicit operator IAPItem(string s)
    {
        IAPItem l_IAPItem = new IAPItem();
        l_IAPItem.IAPId = s;
        return l_IAPItem;
    } 
}

public static class ThemeIAPItems
{
    public static IAPItem coralreef = "coralreef";
    public static IAPItem coralreefandjungle = "coralreefandjungle";
    public static IAPItem jungle = "jungle";
}

public static class VehicleIAPItems
{
    public static IAPItem helicopterbunny = "helicopterbunny";
    public static IAPItem hoverboardbunny = "hoverboardbunny";
    public static IAPItem broombunny = "broombunny";
    public static IAPItem rocketbunny = "rocketbunny";
    public static IAPItem dragonbunny = "dragonbunny";

    /// <summary>
    /// Only the five listed models have items; any other model returns IAP_NO_ITEM.
    /// </summary>
    public static IAPItem GetCharacterModelIAPIItem(CharacterModels p_model)
    {
        switch(p_model)
        {
        case CharacterModels.BunnyHoverboard:
            return VehicleIAPItems.hoverboardbunny;
        case CharacterModels.BunnyHelicopter:
            return VehicleIAPItems.helicopterbunny;
        case CharacterModels.BroomBunny:
            return VehicleIAPItems.broombunny;
        case CharacterModels.RocketBunny:
            return VehicleIAPItems.rocketbunny;
        case CharacterModels.DragonBunny:
            return VehicleIAPItems.dragonbunny;
        }
        return IAPItem.IAP_NO_ITEM;
    }
}

public static class SkinIAPItems
{
    public static IAPItem heartsskin = "heartsskin";
    public static IAPItem pirateskin = "pirateskin";
    public static IAPItem villainmaskskin = "villainmaskskin";

    /// <summary>
    /// Only the Pirate, Heart and VillainMask decals map to items; any other decal returns
    /// IAP_NO_ITEM.
    /// </summary>
    public static IAPItem GetCharacterSkinIAPIItem(BunnyBodyDecals p_model)
    {
        switch(p_model)
        {
        case BunnyBodyDecals.Pirate:
            return SkinIAPItems.pirateskin;
        case BunnyBodyDecals.Heart:
            return SkinIAPItems.heartsskin;
        case BunnyBodyDecals.VillainMask:
            return SkinIAPItems.villainmaskskin;
        }
        return IAPItem.IAP_NO_ITEM;
    }
}

public static class SlotIAPItems
{
    public static IAPItem bunnyslot3 = "bunnyslot3";
    public static IAPItem bunnyslot4 = "bunnyslot4";
    public static IAPItem bunnyslot5 = "bunnyslot5";
    public static IAPItem bunnyslot6 = "bunnyslot6";
    public static IAPItem bunnyslot7 = "bunnyslot7";
    public static IAPItem bunnyslot8 = "bunnyslot8";

    /// <summary>
    /// Slots 3 to 8 each have an item, while slots 1, 2 and any other number return IAP_NO_ITEM.
    /// For example, 5 gives bunnyslot5 and 9 gives no item.
    /// </summary>
    public static IAPItem GetPlayerSlotIAPItem(int p_playerId)
    {
        switch(p_playerId)
        {
        case 3:
            return SlotIAPItems.bunnyslot3;
        case 4:
            return SlotIAPItems.bunnyslot4;
        case 5:
            return SlotIAPItems.bunnyslot5;
        case 6:
            return SlotIAPItems.bunnyslot6;
        case 7:
            return SlotIAPItems.bunnyslot7;
        case 8:
            return SlotIAPItems.bunnyslot8;
        }
        return IAPItem.IAP_NO_ITEM;
    }
}

public static class LevelIAPItems
{
    //maths
    public static IAPItem plusandminuslevels = "plusandminuslevels";
    public static IAPItem multiplicationlevels = "multiplicationlevels";
    public static IAPItem divisionlevels = "divisionlevels";
    public static IAPItem fractionlevels = "fractionlevels";
    public static IAPItem equationlevels = "equationlevels";
    public static IAPItem alloperationlevels = "alloperationlevels";

    //levelpacks
    //candyland
    public static IAPItem candylandlevelpack1 = "candylandlevelpack1";
    public static IAPItem candylandlevelpack2 = "candylandlevelpack2";
    public static IAPItem candylandlevelpack3 = "candylandlevelpack3";
    public static IAPItem candylandlevelpack4 = "candylandlevelpack4";
    //polarheroes
    public static IAPItem polarheroeslevelpack1 = "polarheroeslevelpack1";
    public static IAPItem polarheroeslevelpack2 = "polarheroeslevelpack2";
    public static IAPItem polarheroeslevelpack3 = "polarheroeslevelpack3";
    public static IAPItem polarheroeslevelpack4 = "polarheroeslevelpack4";
    public static IAPItem polarheroeslevelpack5 = "polarheroeslevelpack5";

    public static IAPItem candylandlevelpackall = "candylandlevelpackall";
    public static IAPItem polarheroeslevelpackall = "polarheroeslevelpackall";
    public static IAPItem candylandandpolarheroesall = "candylandandpolarheroesall";

    /// <summary>
    /// Matches by id prefix, so any candyland or polarheroes pack, including that world's all-pack
    /// itself, becomes that world's all-pack. Other ids, such as the math levels or the combined
    /// bundle, come back unchanged. The id must be non-null, because StartsWith is called on it.
    /// </summary>
    public static IAPItem ConvertToBigPack(IAPItem item)
    {
        if(item.IAPId.StartsWith("candylandlevelpack"))
        {
            return LevelIAPItems.candylandlevelpackall;
        }
        else if(item.IAPId.StartsWith("polarheroeslevelpack"))
        {
            return LevelIAPItems.polarheroeslevelpackall;
        }
        else
        {
            return item;
        }
    }
}
