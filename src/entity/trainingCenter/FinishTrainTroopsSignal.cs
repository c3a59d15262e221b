/*
 * StrangeIoC signal that carries a list of contracts to its listeners.
 */
using System.Collections.Generic;
using jalnemex.strategy.contracts.model;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.trainingCenter
{
	public class FinishTrainTroopsSignal : Signal<List<Contract>>
	{
		public FinishTrainTroopsSignal() : base() {}
	}
}
