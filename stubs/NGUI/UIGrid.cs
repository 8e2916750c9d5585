// Stand-in for NGUI (Tasharen): UIGrid. Reposition lays the active children out in cells.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }
	public delegate void OnReposition();

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;
	public OnReposition onReposition;

	bool mReposition;

	// 置为true后，下一帧重新排列
	public bool repositionNow
	{
		set
		{
			if (value)
			{
				mReposition = true;
				enabled = true;
			}
		}
	}

	protected void Start()
	{
		Reposition();
		enabled = false;
	}

	protected void Update()
	{
		if (mReposition)
		{
			Reposition();
		}
		enabled = false;
	}

	public void Reposition()
	{
		mReposition = false;
		int x = 0;
		int y = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (hideInactive && !t.gameObject.activeSelf)
			{
				continue;
			}
			float z = t.localPosition.z;
			t.localPosition = (arrangement == Arrangement.Horizontal) ?
				new Vector3(cellWidth * x, -cellHeight * y, z) :
				new Vector3(cellWidth * y, -cellHeight * x, z);

			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
		if (onReposition != null)
		{
			onReposition();
		}
	}
}
