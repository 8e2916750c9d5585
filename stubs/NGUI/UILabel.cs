// Stand-in for NGUI (Tasharen): UILabel. Holds its text and style; no rendering.
public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline }
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

	public string text = "";
	public int fontSize = 16;
	public int spacingX;
	public int spacingY;
	public UIFont bitmapFont;
	public Effect effectStyle = Effect.None;
	public Overflow overflowMethod = Overflow.ShrinkContent;
}
