using UnityEngine;

namespace jalnemex.strategy.scene.main
{
	/// <summary>
	/// Sits beside MainContextView on the Loading scene's root and starts the game.
	/// </summary>
	public class MainStarter : MonoBehaviour
	{
		private void Awake()
		{
			GetComponent<MainContextView>().Initialize();
		}
	}
}
