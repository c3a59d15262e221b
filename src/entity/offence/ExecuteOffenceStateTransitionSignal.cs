/*
 * Carries an entity ID, a currency type and the offence command to apply.
 */
using jalnemex.strategy.currency;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.offence
{
    public class ExecuteOffenceStateTransitionSignal : Signal<int, CurrencyType, OffenceCommandType>
    {
	}
}
