using strange.extensions.signal.impl;

namespace jalnemex.strategy.experience
{
	/// <summary>
	/// Announces a level-up; ExperienceSetModel.Level already holds the new level.
	/// </summary>
	public class PlayerLevelChangedSignal : Signal
	{
	}
}
