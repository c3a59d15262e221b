/*
 * Holds only the update button that UpdateGameMediator listens to in order to open the store page.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using jalnemex.core.pools;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
	public class UpdateGameView : View
	{
		public Button UpdateButton;
	}
}
