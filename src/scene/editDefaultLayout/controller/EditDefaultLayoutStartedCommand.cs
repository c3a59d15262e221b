/*
 * Command whose Execute is empty, so running it has no effect.
 */
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.editDefaultLayout.controller
{
	public class EditDefaultLayoutStartedCommand : Command
	{
		public override void Execute()
		{
		}
	}
}
