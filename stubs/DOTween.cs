// Stand-in for DOTween: tweens and sequences that the engine stand-in advances every frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening {
	public enum Ease { Linear, InSine, OutSine, Flash }
	public enum LoopType { Restart, Incremental }
	public enum RotateMode { LocalAxisAdd }

	public class Tween {
		internal float duration, elapsed;
		internal int loops = 1;
		internal LoopType loopType;
		internal Ease ease;
		internal bool killed;
		internal UnityEngine.Object target;
		internal Func<Action<float>> begin;
		Action<float> set;

		public Tween SetEase(Ease type) { ease = type; return this; }
		public Tween SetLoops(int count, LoopType type = LoopType.Restart) { loops = count; loopType = type; return this; }
		/// <summary>
		/// The complete flag is ignored and the tween just stops where it is; in DOTween,
		/// Kill(true) first jumps the tween to its end.
		/// </summary>
		public void Kill(bool complete = false) => killed = true;

		internal bool Dead => killed || target != null && target.destroyed;

		internal bool Goto(float t) {
			int loop = duration > 0 ? (int)(t / duration) : loops;
			bool done = loops >= 0 && loop >= loops;
			if (done) loop = loops - 1;
			float p = done ? 1 : t / duration - loop;
			set ??= begin();
			set((loopType == LoopType.Incremental ? loop : 0) + (ease == Ease.InSine ? 1 - MathF.Cos(p * MathF.PI / 2) : ease == Ease.OutSine ? MathF.Sin(p * MathF.PI / 2) : p));
			return done;
		}
	}

	public class Sequence : Tween {
		List<(float at, Tween tween)> items = new();

		internal Sequence() => begin = () => k => {
			foreach (var (at, tween) in items.OrderBy(i => i.at))
				if (k * duration >= at) tween.Goto(k * duration - at);
		};

		public Sequence Insert(float at, Tween tween) {
			DOTween.running.Remove(tween);
			items.Add((at, tween));
			target ??= tween.target;
			duration = Math.Max(duration, at + tween.duration * tween.loops);
			return this;
		}

		public Sequence Append(Tween tween) => Insert(duration, tween);
	}

	public static class DOTween {
		internal static List<Tween> running = new();

		public static Sequence Sequence() => Add(new Sequence());
		internal static Tween To(UnityEngine.Object target, float duration, Func<Action<float>> begin) => Add(new Tween { target = target, duration = duration, begin = begin });

		static T Add<T>(T tween) where T : Tween {
			running.Add(tween);
			return tween;
		}

		internal static void Update() {
			foreach (var t in running.ToList())
				if (t.Dead || t.Goto(t.elapsed += Time.deltaTime)) running.Remove(t);
		}
	}

	public static class ShortcutExtensions {
		static Tween To(UnityEngine.Object target, float duration, Func<float> get, Action<float> set, float end) => DOTween.To(target, duration, () => {
			var start = get();
			return k => set(start + (end - start) * k);
		});

		public static Tween DOScaleX(this Transform t, float x, float duration) => To(t, duration, () => t.localScale.x, v => t.localScale = t.localScale with { x = v }, x);
		public static Tween DOMoveY(this Transform t, float y, float duration) => To(t, duration, () => t.position.y, v => t.position = t.position with { y = v }, y);
		public static Tween DOFade(this CanvasGroup g, float alpha, float duration) => To(g, duration, () => g.alpha, v => g.alpha = v, alpha);
		public static Tween DOFade(this Material m, float alpha, float duration) => To(null, duration, () => m.color.a, v => m.color = m.color with { a = v }, alpha);
		public static Tween DOFieldOfView(this Camera c, float fov, float duration) => To(c, duration, () => c.fieldOfView, v => c.fieldOfView = v, fov);

		public static Tween DORotate(this Transform t, Vector3 angles, float duration, RotateMode mode) => DOTween.To(t, duration, () => {
			var r = t.rotation;
			return k => t.rotation = r * Quaternion.Euler(angles.x * k, angles.y * k, angles.z * k);
		});

		public static Tween DOColor(this Graphic g, Color c, float duration) => DOTween.To(g, duration, () => {
			var a = g.color;
			return k => g.color = new Color(a.r + (c.r - a.r) * k, a.g + (c.g - a.g) * k, a.b + (c.b - a.b) * k, a.a + (c.a - a.a) * k);
		});
	}
}
