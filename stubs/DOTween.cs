// Stand-in for DOTween (DG.Tweening): tweens and sequences that the engine stand-in advances every frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening {
	public enum Ease { Linear, InSine, OutSine, Flash }
	public enum LoopType { Restart, Incremental }
	public enum RotateMode { FastBeyond360 }

	public class Tween {
		internal float duration, elapsed;
		internal int loops = 1;
		internal LoopType loopType;
		internal Ease ease;
		internal bool killed;
		internal UnityEngine.Object target;
		internal Func<Action<float>> begin;
		Action<float> set;

		public Tween SetEase(Ease ease) { this.ease = ease; return this; }
		public Tween SetLoops(int loops, LoopType loopType = LoopType.Restart) { this.loops = loops; this.loopType = loopType; return this; }
		public void Kill(bool complete = false) => killed = true;

		internal virtual bool Dead => killed || target != null && target.destroyed;
		internal virtual float Length => duration;

		internal virtual void Play(int loop, float p) {
			set ??= begin();
			set((loopType == LoopType.Incremental ? loop : 0) + (ease == Ease.InSine ? 1 - MathF.Cos(p * MathF.PI / 2) : ease == Ease.OutSine ? MathF.Sin(p * MathF.PI / 2) : p));
		}

		internal bool Goto(float t) {
			float length = Length;
			int loop = length > 0 ? (int)(t / length) : loops;
			bool done = loops >= 0 && loop >= loops;
			if (done) loop = loops - 1;
			Play(loop, done ? 1 : t / length - loop);
			return done;
		}
	}

	public class Sequence : Tween {
		List<(float at, Tween tween)> items = new();

		internal override bool Dead => killed || items.All(i => i.tween.Dead);
		internal override float Length => items.Aggregate(0f, (m, i) => Math.Max(m, i.at + i.tween.Length * i.tween.loops));

		internal override void Play(int loop, float p) {
			foreach (var (at, tween) in items.OrderBy(i => i.at))
				if (p * Length >= at) tween.Goto(p * Length - at);
		}

		public Sequence Insert(float at, Tween tween) {
			DOTween.running.Remove(tween);
			items.Add((at, tween));
			return this;
		}

		public Sequence Append(Tween tween) => Insert(Length, tween);
	}

	public static class DOTween {
		internal static List<Tween> running = new();

		public static Sequence Sequence() {
			var s = new Sequence();
			running.Add(s);
			return s;
		}

		internal static Tween To(UnityEngine.Object target, float duration, Func<Action<float>> begin) {
			var t = new Tween { target = target, duration = duration, begin = begin };
			running.Add(t);
			return t;
		}

		internal static void Update() {
			foreach (var t in running.ToList())
				if (t.Dead || t.Goto(t.elapsed += Time.deltaTime)) running.Remove(t);
		}
	}

	public static class ShortcutExtensions {
		static float L(float a, float b, float k) => a + (b - a) * k;

		public static Tween DOScaleX(this Transform t, float x, float duration) => DOTween.To(t, duration, () => {
			var s = t.localScale;
			return k => t.localScale = new Vector3(L(s.x, x, k), s.y, s.z);
		});

		public static Tween DOMoveY(this Transform t, float y, float duration) => DOTween.To(t, duration, () => {
			var p = t.position;
			return k => t.position = new Vector3(p.x, L(p.y, y, k), p.z);
		});

		public static Tween DORotate(this Transform t, Vector3 angles, float duration, RotateMode mode) => DOTween.To(t, duration, () => {
			var r = t.rotation;
			return k => t.rotation = r * Quaternion.Euler(angles.x * k, angles.y * k, angles.z * k);
		});

		public static Tween DOColor(this Graphic g, Color c, float duration) => DOTween.To(g, duration, () => {
			var a = g.color;
			return k => g.color = new Color(L(a.r, c.r, k), L(a.g, c.g, k), L(a.b, c.b, k), L(a.a, c.a, k));
		});

		public static Tween DOFade(this CanvasGroup g, float alpha, float duration) => DOTween.To(g, duration, () => {
			var a = g.alpha;
			return k => g.alpha = L(a, alpha, k);
		});

		public static Tween DOFade(this Material m, float alpha, float duration) => DOTween.To(null, duration, () => {
			var c = m.color;
			return k => m.color = new Color(c.r, c.g, c.b, L(c.a, alpha, k));
		});

		public static Tween DOFieldOfView(this Camera c, float fov, float duration) => DOTween.To(c, duration, () => {
			var a = c.fieldOfView;
			return k => c.fieldOfView = L(a, fov, k);
		});
	}
}
