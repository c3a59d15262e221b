/*
 * Spawns one hint from HintPrefab, parented under Holder or else this object, and toggles an
 * optional Counter showing progress text; HideHint destroys the hint and hides the counter.
 */
using TMPro;
using UnityEngine;

namespace jalnemex.strategy.missions
{
	public class Hintable: MonoBehaviour
	{
		[SerializeField] 
		public string HintId;
		[SerializeField] 
		public GameObject HintPrefab;
		[SerializeField] 
		public GameObject Holder;
		[SerializeField] 
		public GameObject Counter;

		private GameObject _hint;
		
		public void ShowHint()
		{
			// A live hint makes repeat calls return early, so no second instance is spawned.
			if (_hint)
				return;

			_hint = Instantiate(HintPrefab);
			
			if (Holder)
				_hint.transform.SetParent(Holder.transform, false);
			else if (gameObject != null)
				_hint.transform.SetParent(transform, false);
		}

		public void HideHint()
		{
			Destroy(_hint);
			HideCounter();
			_hint = null;
		}

		public void UpdateCounter(int x, int y)
		{
			if(Counter == null)
				return;
			Counter.SetActive(true);
			// For example, x = 2 and y = 5 give "2/5".
			Counter.GetComponent<Counter>().Text.text = $"{x}/{y}";
		}

		public void HideCounter()
		{
			if(Counter == null)
				return;
			Counter.SetActive(false);
		}
	}
}
