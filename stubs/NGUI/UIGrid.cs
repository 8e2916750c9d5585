// Stand-in for NGUI (Tasharen): UIGrid. Reposition lays the active children out in one row of cells (NGUI's default Horizontal, maxPerLine 0).
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public delegate void OnReposition();

	public float cellWidth = 200f;
	public float cellHeight = 200f;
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
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeSelf)
			{
				continue;
			}
			t.localPosition = new Vector3(cellWidth * x++, 0f, t.localPosition.z);
		}
		if (onReposition != null)
		{
			onReposition();
		}
	}
}
