// Stand-in for NGUI's UIAtlas: the list of sprites in an atlas.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    public UISpriteData GetSprite(string name) => spriteList.Find(s => s.name == name);
}
