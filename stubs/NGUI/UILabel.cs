// Stand-in for NGUI's UILabel: a text widget holding its text and text colors.
using UnityEngine;

public class UILabel : UIWidget
{
    public string text = "";
    public int fontSize = 16;
    public Color effectColor = Color.black;
    public Color gradientTop = Color.white;
    public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);
}
