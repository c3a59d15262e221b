using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.singlePlayerBattleSite
{
	/// <summary>
	/// Signal with no payload that loads the single-player battle site for the selected level.
	/// </summary>
	public class LoadSinglePlayerBattleSiteSignal : Signal
	{
	}
}
