// Stand-in for NGUI (Tasharen): UIWidget. Holds colour, depth, size and pivot; no rendering.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;
	public int depth;
	public int width = 100;
	public int height = 100;

	public override float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}

	// 没有图集的像素数据：尺寸保持不变
	public virtual void MakePixelPerfect()
	{
	}
}
