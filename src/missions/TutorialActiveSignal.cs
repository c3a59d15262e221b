/*
 * Parameterless strange signal type; it carries no data with the event.
 */
using jalnemex.strategy.scene.userInterface;
using LitJson;

namespace jalnemex.strategy.missions
{
	public class TutorialActiveSignal : strange.extensions.signal.impl.Signal
	{
	}
}
