/*
 * Cancels every pending request command held in HttpBattleSiteModel.RequestCommands, then empties
 * that list.
 */
using strange.extensions.command.impl;

namespace jalnemex.strategy.http
{
	public class CancelHttpGetBattleSiteCommand : Command
	{
		[Inject]
		public HttpBattleSiteModel HttpBattleSiteModel { get; set; }

		public override void Execute()
		{
			foreach (var command in HttpBattleSiteModel.RequestCommands)
			{
				command.CancelRequest();
			}
			
			HttpBattleSiteModel.RequestCommands.Clear();
		}
	}
}
