/*
 * Holds the scene references RestoreSaveMediator uses: the prompt panel, its loader, and the yes
 * and no buttons.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
	public class RestoreSaveView : View
	{
		[SerializeField]
		public GameObject Panel;

		[SerializeField]
		public GameObject Loader;

		[SerializeField]
		public Button YesButton;

		[SerializeField]
		public Button NoButton;
	}
}
