// Stand-in for DG.Tweening.DOVirtual: tweens of a bare value and delayed calls.
namespace DG.Tweening
{
	public static class DOVirtual
	{
		public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
		{
			Tweener tween = new Tweener(duration);
			tween.apply = p => onVirtualUpdate(from + (to - from) * p);
			return DOTween.Add(tween);
		}

		public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
		{
			return DOTween.Sequence().InsertCallback(delay, callback);
		}
	}
}
