// Stand-in for DOTween (DG.Tweening): tweens, DOTween.To, DOVirtual.DelayedCall and the settings the game
// chains. The engine's frame loop advances them once a frame through Engine.TweenStep (after LateUpdate),
// on scaled time unless SetUpdate(true). A tween whose target object, or the object its callbacks belong to,
// was destroyed stops (in Unity the callback fails on the destroyed object and DOTween kills the tween).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	/// <summary>
	/// Only four eases exist in this stub, while DOTween's Ease enum has many more, such as Linear
	/// and InOutSine; OutQuad stays the default, as in DOTween.
	/// </summary>
	public enum Ease { OutQuad, InBack, OutBack, OutBounce }
	/// <summary>
	/// LoopType lacks DOTween's Incremental, and RotateMode lacks FastBeyond360 and WorldAxisAdd.
	/// </summary>
	public enum LoopType { Restart, Yoyo }
	public enum RotateMode { Fast, LocalAxisAdd }

	public class Tween
	{
		internal float duration, delay, delayLeft, position; // position: time played over all loops
		internal int loops = 1;
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad;
		internal bool independent, paused, backwards, started, complete, killed, autoKill = true;
		internal TweenCallback onComplete, onUpdate;
		internal UnityEngine.Object target;                  // null reference: no target
		internal Action startup;                             // reads the start values
		internal Action<float> apply;                        // sets the eased progress

		public void Kill(bool complete = false)
		{
			if (killed) return;
			if (complete && !this.complete)
			{
				if (!started) { started = true; startup?.Invoke(); }
				position = duration * loops;
				Finish();
			}
			killed = true;
		}

		internal void Restart()
		{
			if (started) { position = 0; apply?.Invoke(Eval()); }
			delayLeft = delay; complete = paused = backwards = false;
		}

		internal void Step(float dt)
		{
			if (backwards)
			{
				position = Math.Max(0f, position - dt);
				if (started) { apply?.Invoke(Eval()); onUpdate?.Invoke(); }
				if (position <= 0f) paused = true;
				return;
			}
			if (delayLeft > 0f)
			{
				delayLeft -= dt;
				if (delayLeft > 1e-4f) return;
				dt = Math.Max(0f, -delayLeft); delayLeft = 0f;
			}
			if (!started) { started = true; startup?.Invoke(); }
			position += dt;
			float total = duration * loops;
			if (position >= total - 1e-4f) { position = total; Finish(); return; }
			apply?.Invoke(Eval());
			onUpdate?.Invoke();
		}

		void Finish()
		{
			apply?.Invoke(Eval());
			onUpdate?.Invoke();
			complete = true;
			if (autoKill) killed = true;
			onComplete?.Invoke();
		}

		float Eval()
		{
			int loop = 0; float t = 1f;
			if (duration > 0f)
			{
				loop = (int)(position / duration);
				if (loop >= loops) loop = loops - 1;
				t = Math.Clamp((position - loop * duration) / duration, 0f, 1f);
			}
			else loop = loops - 1;
			if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1f - t;
			return Eased(ease, t);
		}

		static float Eased(Ease e, float t)
		{
			const float s = 1.70158f;
			switch (e)
			{
				case Ease.InBack: return t * t * ((s + 1f) * t - s);
				case Ease.OutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
				case Ease.OutBounce:
					if (t < 1f / 2.75f) return 7.5625f * t * t;
					if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
					if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
					t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
				default: return t * (2f - t); // OutQuad, DOTween's default
			}
		}
	}

	public class Tweener : Tween { }

	// Every live tween; the engine steps them each frame (Engine.TweenStep) and Engine.Reset drops them (Engine.ResetHook).
	internal static class Tweens
	{
		static readonly List<Tween> all = new List<Tween>();

		static Tweens()
		{
			Engine.TweenStep += Step;
			Engine.ResetHook += all.Clear;
		}

		internal static T Add<T>(T t) where T : Tween
		{
			all.Add(t);
			return t;
		}

		internal static Tweener Make(UnityEngine.Object target, float duration, Action startup, Action<float> apply) =>
			Add(new Tweener { target = target, duration = duration, startup = startup, apply = apply });

		static bool Gone(Delegate d) => d != null && d.Target is UnityEngine.Object o && o == null;

		static void Step(float deltaTime, float unscaledDeltaTime)
		{
			foreach (Tween t in all.ToArray())
			{
				if (t.killed || t.paused || t.complete) continue;
				if ((!ReferenceEquals(t.target, null) && t.target == null) || Gone(t.onUpdate) || Gone(t.onComplete)) { t.killed = true; continue; }
				try { t.Step(t.independent ? unscaledDeltaTime : deltaTime); }
				catch (Exception e) { t.killed = true; Debug.LogException(e); }
			}
			all.RemoveAll(t => t.killed);
		}
	}

	public static class DOTween
	{
		/// <summary>
		/// Only the int overload of DOTween.To is here, while DOTween has overloads for float,
		/// Vector3, Color and more.
		/// </summary>
		public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
		{
			int s = 0;
			return Tweens.Make(null, duration, () => s = getter(), p => setter((int)Math.Round(s + (endValue - s) * p)));
		}
	}

	public static class DOVirtual
	{
		public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true) =>
			Tweens.Add(new Tween { delay = delay, delayLeft = delay, independent = ignoreTimeScale, onComplete = callback });
	}

	public static class TweenSettingsExtensions
	{
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = t.delayLeft = delay; return t; }
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.independent = isIndependentUpdate; return t; }
		/// <summary>
		/// In DOTween, loops of -1 means endless looping. Here it makes the total time negative, so
		/// the first step finishes the tween and Eval clamps it to the end value.
		/// </summary>
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			t.loops = loops;
			t.loopType = loopType;
			return t;
		}
	}
}
