// Stand-in for NGUI's UISprite: a widget showing one named sprite of an atlas.
public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName = "";
}
