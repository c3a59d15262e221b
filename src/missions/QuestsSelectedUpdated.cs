/*
 * Parameterless signal; both hint subtasks react to it by rereading the quest selection.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.missions
{
	public class QuestsSelectedUpdated : Signal
	{
	}
}
