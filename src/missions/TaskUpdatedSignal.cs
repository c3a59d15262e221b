/*
 * Strange signal type that carries a Task as its payload.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.missions
{
	public class TaskUpdatedSignal : Signal<Task>
	{

	}
}
