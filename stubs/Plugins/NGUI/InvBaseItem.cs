// Stand-in for NGUI's inventory example InvBaseItem: an item template in a database.
using System;
using UnityEngine;

[Serializable]
public class InvBaseItem
{
    public enum Slot { None, Weapon, Shield, Body, Shoulders, Bracers, Boots, Trinket }

    public int id16;
    public string name;
    public Slot slot = Slot.None;
    public int minItemLevel = 1;
    public int maxItemLevel = 50;
    public GameObject attachment;
    public Color color = Color.white;
    public UIAtlas iconAtlas;
    public string iconName = "";
}
