/*
 * Parameterless strange signal; dispatching it gives listeners no data.
 */
using UnityEngine;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.pathfinding.controller
{
	public class InitializePathSeekerModelSignal : Signal
	{
		public InitializePathSeekerModelSignal ()
		{
		}
	}
}
