// Stand-in for NGUI (Tasharen): UITweener, the base of the tweens. Moves a factor 0..1 over duration in Update and calls the finish callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unlike NGUI's UITweener, the factor reaches OnUpdate with only a clamp: there is no animation
/// curve, easing method, start delay, Loop or PingPong style, and time is always unscaled.
/// </summary>
public class UITweener : MonoBehaviour
{
	public enum Style { Once }

	public Style style = Style.Once;
	public float duration = 1f;
	public List<Action> onFinished = new List<Action>();

	float mDuration;
	float mAmountPerDelta = 1000f;
	float mFactor;

	float amountPerDelta
	{
		get
		{
			if (mDuration != duration)
			{
				mDuration = duration;
				mAmountPerDelta = Mathf.Abs((duration > 0f) ? 1f / duration : 1000f) * Mathf.Sign(mAmountPerDelta);
			}
			return mAmountPerDelta;
		}
	}

	protected void Start()
	{
		Update();
	}

	protected void Update()
	{
		// NGUI 的 tween 默认不受 timeScale 影响
		mFactor += amountPerDelta * Time.unscaledDeltaTime;

		if (duration == 0f || mFactor > 1f || mFactor < 0f)
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;

			// 结束回调
			List<Action> list = new List<Action>(onFinished);
			for (int i = 0; i < list.Count; i++)
			{
				list[i]();
			}
		}
		else
		{
			Sample(mFactor, false);
		}
	}

	public void AddOnFinished(Action del)
	{
		if (!onFinished.Contains(del))
		{
			onFinished.Add(del);
		}
	}

	public void Sample(float factor, bool isFinished)
	{
		OnUpdate(Mathf.Clamp01(factor), isFinished);
	}

	// 子类按插值因子设置自己的值
	protected virtual void OnUpdate(float factor, bool isFinished)
	{
	}

	public void Play(bool forward)
	{
		mAmountPerDelta = Mathf.Abs(amountPerDelta);
		if (!forward)
		{
			mAmountPerDelta = -mAmountPerDelta;
		}
		enabled = true;
		Update();
	}

	public void ResetToBeginning()
	{
		mFactor = (amountPerDelta < 0f) ? 1f : 0f;
		Sample(mFactor, false);
	}

	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
		{
			comp = go.AddComponent<T>();
		}
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mAmountPerDelta = Mathf.Abs(comp.amountPerDelta);
		comp.enabled = true;
		return comp;
	}
}
