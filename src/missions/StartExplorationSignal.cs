/*
 * Signal carrying a Task; HintDailySubtask finishes its step when it fires.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.missions
{
	public class StartExplorationSignal : Signal<Task>
	{
	}
}
