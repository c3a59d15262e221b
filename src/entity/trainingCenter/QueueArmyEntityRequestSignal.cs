/*
 * StrangeIoC signal that carries a list of ints to its listeners.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;
using jalnemex.core;

namespace jalnemex.strategy.entity.trainingCenter
{
	public class QueueArmyEntityRequestSignal : Signal<List<int>>
	{
		public QueueArmyEntityRequestSignal() : base() {}
	}
}
