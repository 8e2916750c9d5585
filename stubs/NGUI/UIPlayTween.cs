// Stand-in for NGUI (Tasharen): UIPlayTween. Plays the tweens on its own object (no tweenTarget is set here).
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
	public void Play(bool forward)
	{
		UITweener[] tweens = GetComponents<UITweener>();
		for (int i = 0; i < tweens.Length; i++)
		{
			tweens[i].Play(forward);
		}
	}
}
