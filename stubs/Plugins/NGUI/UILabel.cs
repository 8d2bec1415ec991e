// Stand-in for NGUI's UILabel: a text widget keeping its text and font settings.
public class UILabel : UIWidget
{
    public string text = "";
    public int fontSize = 16;
    public int maxLineCount;
}
