// Stand-in for NGUI (Tasharen): UIRect, the base of widgets and panels. Holds the alpha; no rendering.
using UnityEngine;

public class UIRect : MonoBehaviour
{
	protected float mAlpha = 1f;

	public virtual float alpha
	{
		get { return mAlpha; }
		set { mAlpha = value; }
	}
}
