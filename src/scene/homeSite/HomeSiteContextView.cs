using strange.extensions.context.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.homesite
{
	/// <summary>
	/// Scene entry point: creates the home-base context when Unity calls Start, after the scene
	/// objects exist.
	/// </summary>
	public class HomeSiteContextView : ContextView
	{
		public Camera camera;

		private void Start()
		{
			context = new HomeSiteContext(this);
		}
	}
}
