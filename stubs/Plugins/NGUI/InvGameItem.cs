// Stand-in for NGUI's inventory example InvGameItem: an item instance with a quality and a level.
using System;

[Serializable]
public class InvGameItem
{
    // Twelve grades, worst to best (the examples pick one with Random.Range(0, 12)).
    public enum Quality { Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Epic, Legendary }

    int mBaseItemID;
    InvBaseItem mBaseItem;
    public Quality quality = Quality.Sturdy;
    public int itemLevel = 1;

    public InvGameItem(int id, InvBaseItem bi) { mBaseItemID = id; mBaseItem = bi; }

    public InvBaseItem baseItem => mBaseItem ??= InvDatabase.FindByID(mBaseItemID);
    public string name => baseItem == null ? null : quality + " " + baseItem.name;
}
