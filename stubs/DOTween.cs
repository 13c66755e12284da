// Stand-in for the DOTween animation library (namespace DG.Tweening): each tween moves a value from
// where it is to the end value over its duration in scaled time, advanced by the engine's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening {
	/// <summary>
	/// Only two of DOTween's eases exist here; the default, the first member, is OutQuad, as in
	/// DOTween.
	/// </summary>
	public enum Ease {
		OutQuad,
		InOutQuad
	}

	public class Tweener {
		internal float duration, elapsed;
		internal Action<float> apply;
		internal Ease ease;

		public Tweener SetEase(Ease ease) {
			this.ease = ease;
			return this;
		}

		internal float Eased(float t) {
			return ease == Ease.InOutQuad
				? t < .5f ? 2 * t * t : 1 - (2 - 2 * t) * (2 - 2 * t) / 2
				: 1 - (1 - t) * (1 - t);
		}
	}

	public static class DOTween {
		internal static readonly List<Tweener> tweens = new List<Tweener>();

		internal static Tweener To(float duration, Action<float> apply) {
			var tween = new Tweener { duration = duration, apply = apply };
			tweens.Add(tween);
			return tween;
		}

		internal static void Update(float deltaTime) {
			foreach (var tween in tweens.ToArray()) {
				tween.elapsed += deltaTime;
				var t = Math.Min(1, tween.elapsed / tween.duration);
				tween.apply(tween.Eased(t));
				if (t >= 1) {
					tweens.Remove(tween);
				}
			}
		}
	}

	public static class ShortcutExtensions {
		static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
			return a + (b - a) * t;
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) {
			var from = target.localScale;
			return DOTween.To(duration, t => target.localScale = Lerp(from, endValue, t));
		}

		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) {
			var from = target.position;
			return DOTween.To(duration, t => target.position = Lerp(from, endValue, t));
		}

		public static Tweener DOMoveX(this Transform target, float endValue, float duration) {
			var from = target.position.x;
			return DOTween.To(duration, t => target.position = new Vector3(from + (endValue - from) * t, target.position.y, target.position.z));
		}

		public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration) {
			var from = target.color;
			return DOTween.To(duration, t => target.color = new Color(from.r + (endValue.r - from.r) * t,
				from.g + (endValue.g - from.g) * t, from.b + (endValue.b - from.b) * t, from.a + (endValue.a - from.a) * t));
		}
	}
}
