// Stand-in for DOTween's shortcut extensions (ShortcutExtensions, DOTweenModuleUI and the TextMeshPro module):
// tweens of a transform, a UI element's position or an alpha, read from the target when the tween starts.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		private static readonly System.Random random = new System.Random();

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 start = endValue;
			return Make(duration, () => start = target.localScale, p => target.localScale = Lerp(start, endValue, p));
		}

		/// <summary>
		/// snapping is ignored here, whereas DOTween rounds to whole values when it is true.
		/// </summary>
		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			float start = endValue;
			return Make(duration, () => start = target.localPosition.y, p =>
			{
				Vector3 position = target.localPosition;
				target.localPosition = new Vector3(position.x, start + (endValue - start) * p, position.z);
			});
		}

		/// <summary>
		/// elasticity is ignored here, unlike DOTween's punch, which uses it.
		/// </summary>
		public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
		{
			Vector3 start = punch;
			return Make(duration, () => start = target.localScale, p =>
			{
				float amount = (1f - p) * (float)Math.Sin(p * Math.PI * (vibrato + 1));
				target.localScale = new Vector3(start.x + punch.x * amount, start.y + punch.y * amount, start.z + punch.z * amount);
			}).SetEase(Ease.Linear);
		}

		/// <summary>
		/// vibrato, randomness and snapping are ignored here, and each render moves to a fresh
		/// random angle, unlike DOTween's shake, which uses them.
		/// </summary>
		public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
		{
			Vector3 start = new Vector3(0f, 0f, 0f);
			return Make(duration, () => start = target.localPosition, p =>
			{
				float amount = p >= 1f ? 0f : strength * (fadeOut ? 1f - p : 1f);
				double angle = random.NextDouble() * Math.PI * 2;
				target.localPosition = new Vector3(start.x + amount * (float)Math.Cos(angle), start.y + amount * (float)Math.Sin(angle), start.z);
			}).SetEase(Ease.Linear);
		}

		public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
		{
			Vector2 start = endValue;
			return Make(duration, () => start = target.anchoredPosition, p =>
				target.anchoredPosition = new Vector2(start.x + (endValue.x - start.x) * p, start.y + (endValue.y - start.y) * p));
		}

		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
		{
			float start = endValue;
			return Make(duration, () => start = target.alpha, p => target.alpha = start + (endValue - start) * p);
		}

		public static Tweener DOFade(this Graphic target, float endValue, float duration)
		{
			float start = endValue;
			return Make(duration, () => start = target.color.a, p =>
			{
				Color color = target.color;
				target.color = new Color(color.r, color.g, color.b, start + (endValue - start) * p);
			});
		}

		private static Tweener Make(float duration, Action startup, Action<float> apply)
		{
			Tweener tween = new Tweener(duration);
			tween.startup = startup;
			tween.apply = apply;
			return DOTween.Add(tween);
		}

		private static Vector3 Lerp(Vector3 a, Vector3 b, float p)
		{
			return new Vector3(a.x + (b.x - a.x) * p, a.y + (b.y - a.y) * p, a.z + (b.z - a.z) * p);
		}
	}
}
