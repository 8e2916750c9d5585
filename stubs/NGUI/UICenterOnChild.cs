// Stand-in for NGUI (Tasharen): UICenterOnChild. No scroll spring here: centring finishes at once and calls onFinished.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnFinished();

	public OnFinished onFinished;

	void OnEnable()
	{
		if (onFinished != null)
		{
			onFinished();
		}
	}
}
