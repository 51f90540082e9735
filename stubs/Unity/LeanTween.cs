// Stand-in for the LeanTween tweening plug-in (stubs/Unity): tweens run on the engine's simulated clock (Engine.Frame).
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeOutQuad, easeOutBounce, easeInOutBounce }

public class LTDescr
{
	internal GameObject target;
	internal double time, delay, passed;
	internal LeanTweenType ease = LeanTweenType.linear;
	internal Action begin;
	internal Action<float> apply;
	internal Action<float> onUpdate;
	Action onComplete;
	bool begun;

	public LTDescr setEase(LeanTweenType ease)
	{
		this.ease = ease;
		return this;
	}

	public LTDescr setDelay(float delay)
	{
		this.delay = delay;
		return this;
	}

	public LTDescr setOnUpdate(Action<float> onUpdate)
	{
		this.onUpdate = onUpdate;
		return this;
	}

	public LTDescr setOnComplete(Action onComplete)
	{
		this.onComplete = onComplete;
		return this;
	}

	// Advances by dt; true once finished, with the end value set exactly.
	internal bool advance(double dt)
	{
		passed += dt;
		if (passed < delay - 1e-9)
			return false;
		if (!begun)
		{
			begun = true;
			begin?.Invoke();
		}
		bool end = passed - delay >= time - 1e-9;
		apply?.Invoke(end ? 1 : eased((float)((passed - delay) / time)));
		if (end)
			onComplete?.Invoke();
		return end;
	}

	float eased(float r)
	{
		switch (ease)
		{
			case LeanTweenType.easeOutQuad: return r * (2 - r);
			case LeanTweenType.easeOutBounce: return bounce(r);
			case LeanTweenType.easeInOutBounce: return r < 0.5f ? (1 - bounce(1 - 2 * r)) / 2 : (1 + bounce(2 * r - 1)) / 2;
			default: return r;
		}
	}

	static float bounce(float r)
	{
		if (r < 1 / 2.75f)
			return 7.5625f * r * r;
		if (r < 2 / 2.75f)
			return 7.5625f * (r -= 1.5f / 2.75f) * r + 0.75f;
		if (r < 2.5f / 2.75f)
			return 7.5625f * (r -= 2.25f / 2.75f) * r + 0.9375f;
		return 7.5625f * (r -= 2.625f / 2.75f) * r + 0.984375f;
	}
}

public static class LeanTween
{
	internal static readonly List<LTDescr> tweens = new List<LTDescr>();

	/// <summary>
	/// Empty in this stub, whereas the real LeanTween.init sizes its tween pool and creates its
	/// helper object; here the tween list simply grows as tweens are added.
	/// </summary>
	public static void init()
	{
	}

	static float lerp(float from, float to, float r) => r >= 1 ? to : from + (to - from) * r;

	static LTDescr add(GameObject target, float time)
	{
		LTDescr d = new LTDescr { target = target, time = time };
		tweens.Add(d);
		return d;
	}

	/// <summary>
	/// Only the 2D anchoredPosition is tweened, so the z of the target is ignored. The real
	/// LeanTween overload for a RectTransform moves the 3D anchored position.
	/// </summary>
	public static LTDescr move(RectTransform rt, Vector3 to, float time)
	{
		LTDescr d = add(rt.gameObject, time);
		Vector2 from = default(Vector2);
		d.begin = () => from = rt.anchoredPosition;
		d.apply = r => rt.anchoredPosition = new Vector2(lerp(from.x, to.x, r), lerp(from.y, to.y, r));
		return d;
	}

	public static LTDescr scale(GameObject go, Vector3 to, float time)
	{
		LTDescr d = add(go, time);
		Vector3 from = default(Vector3);
		d.begin = () => from = go.transform.localScale;
		d.apply = r => go.transform.localScale = new Vector3(lerp(from.x, to.x, r), lerp(from.y, to.y, r), lerp(from.z, to.z, r));
		return d;
	}

	public static LTDescr value(GameObject go, float from, float to, float time)
	{
		LTDescr d = add(go, time);
		d.apply = r => d.onUpdate?.Invoke(lerp(from, to, r));
		return d;
	}

	public static LTDescr delayedCall(float delayTime, Action callback) => add(null, delayTime).setOnComplete(callback);

	public static void cancel(GameObject go) => tweens.RemoveAll(d => ReferenceEquals(d.target, go));

	public static bool isTweening(GameObject go) => tweens.Exists(d => ReferenceEquals(d.target, go));

	internal static void update(double dt)
	{
		foreach (LTDescr d in tweens.ToArray())
		{
			if (!tweens.Contains(d))
				continue;
			bool end = true;
			try
			{
				end = (object)d.target != null && d.target.destroyed || d.advance(dt);
			}
			catch (Exception x)
			{
				Engine.report(x);
			}
			if (end)
				tweens.Remove(d);
		}
	}
}
