// Stand-in for DG.Tweening.Ease and the curves that map a tween's progress.
using System;

namespace DG.Tweening
{
	/// <summary>
	/// Only four of DOTween's eases exist here, numbered differently from DOTween's Ease enum.
	/// </summary>
	public enum Ease
	{
		Linear,
		OutQuad,
		InOutElastic,
		OutBack
	}

	internal static class EaseCurve
	{
		public static float Evaluate(Ease ease, float t)
		{
			switch (ease)
			{
				case Ease.OutQuad:
					return 1f - (1f - t) * (1f - t);
				case Ease.OutBack:
					const float c1 = 1.70158f;
					return 1f + (c1 + 1f) * (float)Math.Pow(t - 1f, 3) + c1 * (float)Math.Pow(t - 1f, 2);
				case Ease.InOutElastic:
					if (t <= 0f || t >= 1f)
					{
						return t <= 0f ? 0f : 1f;
					}
					const float c5 = 2f * (float)Math.PI / 4.5f;
					float s = (float)Math.Sin((20f * t - 11.125f) * c5);
					return t < 0.5f
						? -(float)Math.Pow(2, 20f * t - 10f) * s / 2f
						: (float)Math.Pow(2, -20f * t + 10f) * s / 2f + 1f;
				default:
					return t;
			}
		}
	}
}
