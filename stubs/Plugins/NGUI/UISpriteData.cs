// Stand-in for NGUI's UISpriteData: one sprite's rectangle and padding in an atlas.
using System;

[Serializable]
public class UISpriteData
{
    public string name = "";
    public int x, y, width, height;
    public int paddingLeft, paddingRight, paddingTop, paddingBottom;
}
