using strange.extensions.command.impl;

namespace jalnemex.strategy.http
{
	/// <summary>
	/// Connects to the servers that the player's server data names (login when the profile has no
	/// ID yet, then the handshake) and holds the start sequence until the handshake is done. With
	/// no server data loaded the game stays offline.
	/// </summary>
	public class HttpConnectCommand : Command
	{
		[Inject] public HttpService HttpService { get; set; }
		[Inject] public HttpModel HttpModel { get; set; }
		[Inject] public HttpHandshakingDone HttpHandshakingDone { get; set; }

		public override void Execute()
		{
			if (HttpModel.State == HttpState.Unloaded)
			{
				return;
			}
			Retain();
			HttpHandshakingDone.AddOnce(Release);
			HttpService.Connect();
		}
	}
}
