// Stand-in for DG.Tweening.Core.DOTweenComponent: the hidden MonoBehaviour whose Update advances the tweens.
using UnityEngine;

namespace DG.Tweening.Core
{
	public class DOTweenComponent : MonoBehaviour
	{
		private void Update()
		{
			DOTween.ManualUpdate(Time.deltaTime);
		}
	}
}
