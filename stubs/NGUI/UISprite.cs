// Stand-in for NGUI (Tasharen): UISprite. Holds its atlas, sprite name and fill amount; no rendering.
public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName = "";
	public float fillAmount = 1f;
}
