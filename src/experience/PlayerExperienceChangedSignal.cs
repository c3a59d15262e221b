using strange.extensions.signal.impl;

namespace jalnemex.strategy.experience
{
	/// <summary>
	/// Dispatched after the player's experience changes; true when the change should be animated.
	/// </summary>
	public class PlayerExperienceChangedSignal : Signal<bool>
	{
	}
}
