// Stand-in for StrangeIoC's IContext: a scope of bindings tied to a ContextView, started and removed with it.
namespace strange.extensions.context.api
{
	public interface IContext
	{
		IContext Start();
		void Launch();
		IContext AddContext(IContext context);
		IContext RemoveContext(IContext context);
		object GetContextView();
		void AddView(object view);
		void RemoveView(object view);
		void EnableView(object view);
		void DisableView(object view);
		void OnRemove();
	}
}
