// Stand-in for NGUI (Tasharen): UIPlayTween. Plays the tweens on its target (its own object when none is set).
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
	public GameObject tweenTarget;

	public void Play(bool forward)
	{
		GameObject go = (tweenTarget == null) ? gameObject : tweenTarget;
		UITweener[] tweens = go.GetComponents<UITweener>();
		for (int i = 0; i < tweens.Length; i++)
		{
			tweens[i].Play(forward);
		}
	}
}
