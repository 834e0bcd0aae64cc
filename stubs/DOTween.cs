// Stand-in for the DOTween library (DG.Tweening), written for this project's console host: tweens
// run linearly over their duration, stepped once per frame by PlayerLoop.RunFrame; the last step
// sets the end value exactly.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
	public abstract class Tween { }

	// A float tween: the start value is read on the first step, as DOTween does.
	public sealed class Tweener : Tween
	{
		private readonly DOGetter<float> getter;
		private readonly DOSetter<float> setter;
		private readonly float end;
		private readonly float duration;
		private float start;
		private float elapsed;
		private bool begun;

		internal Tweener(DOGetter<float> getter, DOSetter<float> setter, float end, float duration)
		{
			this.getter = getter;
			this.setter = setter;
			this.end = end;
			this.duration = duration;
		}

		// Advances by deltaTime; true once at the end.
		internal bool Step(float deltaTime)
		{
			if (!begun) { start = getter(); begun = true; }
			elapsed += deltaTime;
			float t = duration <= 0f ? 1f : Math.Min(1f, elapsed / duration);
			setter(t >= 1f ? end : start + (end - start) * t);
			return t >= 1f;
		}
	}

	public static class DOTween
	{
		private static readonly List<Tweener> tweens = new List<Tweener>();

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			var t = new Tweener(getter, setter, endValue, duration);
			tweens.Add(t);
			return t;
		}

		// One frame: every running tween advances by deltaTime.
		internal static void Step(float deltaTime)
		{
			foreach (Tweener t in tweens.ToArray())
				if (t.Step(deltaTime)) tweens.Remove(t);
		}

		internal static void Clear() { tweens.Clear(); }
	}

	public static class DOTweenModuleUI
	{
		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
		{
			return DOTween.To(() => target.alpha, x => target.alpha = x, endValue, duration);
		}

		public static Tweener DOFade(this Image target, float endValue, float duration)
		{
			return DOTween.To(() => target.color.a, x => { Color c = target.color; c.a = x; target.color = c; }, endValue, duration);
		}
	}
}
