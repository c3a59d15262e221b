// Stand-ins for DG.Tweening.TweenSettingsExtensions and TweenExtensions: settings, callbacks and control of a tween.
namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T tween, Ease ease) where T : Tween
		{
			tween.ease = ease;
			return tween;
		}

		public static T SetLoops<T>(this T tween, int loops) where T : Tween
		{
			tween.loops = loops == 0 ? 1 : loops;
			return tween;
		}

		// As DOTween's, it leaves a null tween alone.
		public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
		{
			if (tween == null)
			{
				return tween;
			}
			tween.onComplete = action;
			return tween;
		}

		/// <summary>
		/// Unlike DOTween's, this stub throws on a null tween.
		/// </summary>
		public static T OnKill<T>(this T tween, TweenCallback action) where T : Tween
		{
			tween.onKill = action;
			return tween;
		}
	}

	public static class TweenExtensions
	{
		public static void Kill(this Tween tween, bool complete = false)
		{
			if (tween == null || !tween.active || tween.isSequenced)
			{
				return;
			}
			if (complete)
			{
				tween.DoComplete();
			}
			tween.DoKill();
		}

		public static bool IsPlaying(this Tween tween)
		{
			return tween.active && !tween.complete;
		}
	}
}
