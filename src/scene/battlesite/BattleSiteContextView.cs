/*
 * Unity component that creates the battle-site context when the scene starts.
 */
using strange.extensions.context.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.battlesite
{
	public class BattleSiteContextView : ContextView
	{
		public Camera camera;

		private void Start()
		{
			context = new BattleSiteContext(this);
		}
	}
}
