// Stand-in for DG.Tweening.DOTween: creates sequences and runs every live tween. A hidden GameObject with a
// DOTweenComponent (made with the first tween) advances them by Time.deltaTime each frame; ManualUpdate does the
// same for a host that runs time itself.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTween
	{
		internal static readonly List<Tween> running = new List<Tween>();
		private static DOTweenComponent updater;

		public static Sequence Sequence()
		{
			return Add(new Sequence());
		}

		public static void ManualUpdate(float deltaTime)
		{
			foreach (Tween tween in running.ToArray())
			{
				if (tween.active && !tween.isSequenced && !tween.complete)
				{
					tween.Goto(tween.elapsed + deltaTime);
				}
			}
		}

		internal static T Add<T>(T tween) where T : Tween
		{
			if (updater == null)
			{
				// No updater yet, or the world was cleared (EngineLoop.Reset): tweens left from before are dropped.
				running.Clear();
				GameObject host = new GameObject("[DOTween]");
				Object.DontDestroyOnLoad(host);
				updater = host.AddComponent<DOTweenComponent>();
			}
			running.Add(tween);
			return tween;
		}
	}
}
