// Stand-in for LeanTween: move and scale tweens driven each frame by EngineHost.FrameUpdate.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The eases the game names; linear is the default.</summary>
public enum LeanTweenType
{
	linear,
	easeOutQuad,
	easeInOutQuad,
	easeInOutCubic,
	easeInOutCirc
}

/// <summary>One running tween; the set* calls chain.</summary>
public class LTDescr
{
	internal UnityEngine.Object target;
	internal Func<Vector3> getValue;
	internal Action<Vector3> setValue;
	internal Vector3 from;
	internal Vector3 to;
	internal float time;
	internal float delay;
	internal float passed;
	internal bool started;
	internal LeanTweenType ease = LeanTweenType.linear;
	internal bool ignoreTimeScale;
	internal Action onComplete;

	public LTDescr setEase(LeanTweenType easeType)
	{
		ease = easeType;
		return this;
	}

	public LTDescr setDelay(float seconds)
	{
		delay = seconds;
		return this;
	}

	public LTDescr setOnComplete(Action action)
	{
		onComplete = action;
		return this;
	}

	public LTDescr setIgnoreTimeScale(bool ignore)
	{
		ignoreTimeScale = ignore;
		return this;
	}
}

public class LeanTween
{
	static List<LTDescr> tweens = new List<LTDescr>();

	/// <summary>Moves a GameObject's world position.</summary>
	public static LTDescr move(GameObject gameObject, Vector3 to, float time)
	{
		Transform t = gameObject.transform;
		return Add(gameObject, () => t.position, v => t.position = v, to, time);
	}

	/// <summary>Moves a RectTransform's anchoredPosition.</summary>
	public static LTDescr move(RectTransform rectTransform, Vector3 to, float time)
	{
		// Writes anchoredPosition, so the z of the target is dropped, whereas LeanTween's canvas
		// move tweens anchoredPosition3D.
		return Add(rectTransform, () => rectTransform.anchoredPosition, v => rectTransform.anchoredPosition = v, to, time);
	}

	/// <summary>Scales a GameObject's localScale.</summary>
	public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
	{
		Transform t = gameObject.transform;
		return Add(gameObject, () => t.localScale, v => t.localScale = v, to, time);
	}

	static LTDescr Add(UnityEngine.Object target, Func<Vector3> getValue, Action<Vector3> setValue, Vector3 to, float time)
	{
		LTDescr d = new LTDescr();
		d.target = target;
		d.getValue = getValue;
		d.setValue = setValue;
		d.to = to;
		d.time = time;
		// Tweens pile up here without a cap, whereas LeanTween keeps a fixed pool of tween slots
		// and logs an error once they are used up.
		tweens.Add(d);
		EngineHost.FrameUpdate -= OnFrame;
		EngineHost.FrameUpdate += OnFrame;
		return d;
	}

	static void OnFrame(float deltaTime, float unscaledDeltaTime)
	{
		foreach (LTDescr d in tweens.ToArray()) {
			if (d.target == null) {
				tweens.Remove(d);
				continue;
			}
			float dt = d.ignoreTimeScale ? unscaledDeltaTime : deltaTime;
			if (!d.started) {
				d.delay -= dt;
				if (d.delay > 0)
					continue;
				d.started = true;
				d.from = d.getValue();
				dt = -d.delay;
			}
			d.passed += dt;
			if (d.passed < d.time) {
				float e = Ease(d.ease, d.passed / d.time);
				d.setValue(d.from + (d.to - d.from) * e);
				continue;
			}
			d.setValue(d.to);
			tweens.Remove(d);
			if (d.onComplete != null)
				d.onComplete();
		}
	}

	static float Ease(LeanTweenType type, float t)
	{
		switch (type) {
			case LeanTweenType.easeOutQuad:
				return 1 - (1 - t) * (1 - t);
			case LeanTweenType.easeInOutQuad:
				return t < 0.5f ? 2 * t * t : 1 - (2 - 2 * t) * (2 - 2 * t) / 2;
			case LeanTweenType.easeInOutCubic:
				return t < 0.5f ? 4 * t * t * t : 1 - (2 - 2 * t) * (2 - 2 * t) * (2 - 2 * t) / 2;
			case LeanTweenType.easeInOutCirc:
				return t < 0.5f
					? (1 - (float)Math.Sqrt(1 - 4 * t * t)) / 2
					: ((float)Math.Sqrt(1 - (2 - 2 * t) * (2 - 2 * t)) + 1) / 2;
			default:
				return t;
		}
	}
}
