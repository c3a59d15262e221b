/*
 * StrangeIoC signal that carries a single int payload to its listeners.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.trainingCenter
{
	public class CancelTroopTrainingSignal : Signal<int>
	{
		public CancelTroopTrainingSignal() : base() {}
	}
}
