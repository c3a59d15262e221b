// Stand-in for StrangeIoC's ContextView: the MonoBehaviour at the root of a context's hierarchy, holding the
// context. It doesn't need a context above it; destroying it removes its context (OnRemove).
using strange.extensions.context.api;
using strange.extensions.mediation.impl;

namespace strange.extensions.context.impl
{
	public class ContextView : View, IContextView
	{
		public ContextView()
		{
			requiresContext = false;
		}

		public IContext context { get; set; }

		protected override void OnDestroy()
		{
			if (context == null)
			{
				return;
			}
			if (Context.firstContext != null)
			{
				Context.firstContext.RemoveContext(context);
			}
			else
			{
				context.OnRemove();
			}
		}
	}
}
