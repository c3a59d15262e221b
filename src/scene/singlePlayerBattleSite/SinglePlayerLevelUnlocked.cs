using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.singlePlayerBattleSite
{
	/// <summary>
	/// Carries the ID of the single-player level a victory unlocked.
	/// </summary>
	public class SinglePlayerLevelUnlocked : Signal<int>
	{
	}
}
