using strange.extensions.signal.impl;

namespace jalnemex.strategy.experience
{
	/// <summary>
	/// Asks for the experience model to be saved; dispatched after experience is added.
	/// </summary>
	public class SaveExperienceModelSignal : Signal
	{
	}
}
