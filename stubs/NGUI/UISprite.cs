// Stand-in for NGUI's UISprite: a sprite widget holding its atlas, sprite name and fill.
public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName;
    public float fillAmount = 1f;
}
