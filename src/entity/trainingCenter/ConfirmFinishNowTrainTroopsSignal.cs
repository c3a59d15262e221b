/*
 * StrangeIoC signal with no payload; dispatching it only notifies its listeners.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.trainingCenter
{
	public class ConfirmFinishNowTrainTroopsSignal : Signal
	{
		public ConfirmFinishNowTrainTroopsSignal() : base() {}
	}
}
