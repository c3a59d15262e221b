using TMPro;
using UnityEngine;

namespace jalnemex.strategy.missions
{
	/// <summary>
	/// The progress label of a hint, set by Hintable.UpdateCounter; Text is set in the prefab.
	/// </summary>
	public class Counter : MonoBehaviour
	{
		[SerializeField]
		public TextMeshProUGUI Text;
	}
}
