// Stand-in for NGUI (Tasharen): UIPanel. Holds alpha and the clip region; no clipping is drawn.
using UnityEngine;

public class UIPanel : UIRect
{
	public Vector4 baseClipRegion;
	public Vector2 clipOffset;
	public Vector2 clipSoftness = new Vector2(4f, 4f);

	// 裁剪区域的大小，没有裁剪时为屏幕大小
	public Vector2 GetViewSize()
	{
		if (baseClipRegion.z > 0f && baseClipRegion.w > 0f)
		{
			return new Vector2(baseClipRegion.z, baseClipRegion.w);
		}
		return new Vector2(Screen.width, Screen.height);
	}
}
