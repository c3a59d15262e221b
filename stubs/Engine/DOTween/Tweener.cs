// Stand-in for DG.Tweening.Tweener: a tween of one value from its start (read when it starts) to its end.
using System;

namespace DG.Tweening
{
	public class Tweener : Tween
	{
		internal Action startup;
		internal Action<float> apply;

		internal Tweener(float duration)
		{
			this.duration = duration;
			ease = Ease.OutQuad;
		}

		internal override void Startup()
		{
			startup?.Invoke();
		}

		internal override void Render(float loopTime, int loop)
		{
			float progress = duration > 0f ? loopTime / duration : 1f;
			apply(EaseCurve.Evaluate(ease, progress));
		}
	}
}
