// Stand-in for the DOTween library (DG.Tweening), written for this project's console host: tweens
// run linearly over their duration, stepped once per frame by PlayerLoop.RunFrame; the last step
// sets the end value exactly and then calls OnComplete once. A DOFade whose target was destroyed
// stops.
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
	public delegate void TweenCallback();

	public abstract class Tween
	{
		// The object tweened (set by DOFade); the tween stops once it is destroyed.
		internal object target;
		internal TweenCallback onComplete;
		internal float duration;
		internal float elapsed;
		internal bool active = true;
		internal bool completed;

		// Applies the value at fraction t (0..1) of the way.
		internal abstract void Apply(float t);

		internal void Finish()
		{
			if (completed) return;
			completed = true;
			active = false;
			onComplete?.Invoke();
		}
	}

	public abstract class Tweener : Tween { }

	internal sealed class FloatTweener : Tweener
	{
		private readonly DOGetter<float> getter;
		private readonly DOSetter<float> setter;
		private readonly float end;
		private float start;
		private bool begun;

		internal FloatTweener(DOGetter<float> getter, DOSetter<float> setter, float end, float duration)
		{
			this.getter = getter;
			this.setter = setter;
			this.end = end;
			this.duration = duration;
		}

		internal override void Apply(float t)
		{
			// The start value is read on the first step, as DOTween does.
			if (!begun) { start = getter(); begun = true; }
			setter(t >= 1f ? end : start + (end - start) * t);
		}
	}

	public static class DOTween
	{
		private static readonly List<Tween> tweens = new List<Tween>();

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			var t = new FloatTweener(getter, setter, endValue, duration);
			tweens.Add(t);
			return t;
		}

		// One frame: every running tween advances by deltaTime.
		internal static void Step(float deltaTime)
		{
			foreach (Tween t in tweens.ToArray())
			{
				if (!t.active) { tweens.Remove(t); continue; }
				if (t.target is UnityEngine.Object o && o == null) { t.active = false; tweens.Remove(t); continue; }
				try
				{
					t.elapsed += deltaTime;
					float f = t.duration <= 0f ? 1f : Math.Min(1f, t.elapsed / t.duration);
					t.Apply(f);
					if (f >= 1f)
					{
						tweens.Remove(t);
						t.Finish();
					}
				}
				catch (Exception e)
				{
					t.active = false;
					tweens.Remove(t);
					PlayerLoop.Report(e);
				}
			}
		}

		internal static void Clear()
		{
			foreach (Tween t in tweens) t.active = false;
			tweens.Clear();
		}

		internal static void Remove(Tween t) { tweens.Remove(t); }
	}

	public static class TweenSettingsExtensions
	{
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t is not null) t.onComplete = action;
			return t;
		}
	}

	public static class TweenExtensions
	{
		// Stops the tween; with complete, it first jumps to the end and calls OnComplete.
		public static void Kill(this Tween t, bool complete = false)
		{
			if (t is null || !t.active) return;
			DOTween.Remove(t);
			if (complete)
			{
				t.Apply(1f);
				t.Finish();
			}
			t.active = false;
		}

	}

	public static class DOTweenModuleUI
	{
		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
		{
			Tweener t = DOTween.To(() => target.alpha, x => target.alpha = x, endValue, duration);
			t.target = target;
			return t;
		}

		public static Tweener DOFade(this Image target, float endValue, float duration)
		{
			Tweener t = DOTween.To(() => target.color.a, x => { Color c = target.color; c.a = x; target.color = c; }, endValue, duration);
			t.target = target;
			return t;
		}
	}
}
