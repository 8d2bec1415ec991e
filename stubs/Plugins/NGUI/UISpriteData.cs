// Stand-in for NGUI's UISpriteData: one sprite's size and padding in an atlas.
using System;

[Serializable]
public class UISpriteData
{
    public string name = "";
    public int width, height;
    public int paddingLeft, paddingRight, paddingTop, paddingBottom;
}
