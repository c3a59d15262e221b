/*
 * Signal carrying the collected Task; HintMissionCollectSubtask advances its hint when it fires.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.missions
{
	public class TaskCollectedSignal : Signal<Task>
	{
	}
}
