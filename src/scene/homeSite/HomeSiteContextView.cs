using strange.extensions.context.impl;

namespace jalnemex.strategy.scene.homesite
{
	/// <summary>
	/// Scene entry point: creates the home-base context when Unity calls Start, after the scene
	/// objects exist.
	/// </summary>
	public class HomeSiteContextView : ContextView
	{
		private void Start()
		{
			context = new HomeSiteContext(this);
		}
	}
}
