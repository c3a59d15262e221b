/*
 * Signal carrying an entity ID and the offence state it has entered.
 */
using jalnemex.strategy;
using jalnemex.strategy.entity.offence;
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.entity.offence
{
	public class OffenceEnteredStateSignal : Signal<int,OffenceStateType>
	{
		
	}
}
