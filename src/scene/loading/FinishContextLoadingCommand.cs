/*
 * Only dispatches ContextLoaded, so that signal's listeners run synchronously while this command
 * executes.
 */
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.loading
{
	public class FinishContextLoadingCommand : Command
	{
		[Inject] public ContextLoaded                 ContextLoaded                { get; set; }
		
		public override void Execute()
		{
			ContextLoaded.Dispatch();
		}
	}
}
