/*
 * A Strange signal carrying a currency type and an int. The class adds no members of its own and
 * only fixes those two parameter types so the signal can be injected and bound.
 */
using jalnemex.core.collections;
using jalnemex.core.pools;
using jalnemex.core.repositories;
using jalnemex.strategy.http;
using strange.extensions.context.api;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.currency.controller
{
    public class CurrencyAmountChangedSignal : Signal<CurrencyType, int>
    {
    }
}
