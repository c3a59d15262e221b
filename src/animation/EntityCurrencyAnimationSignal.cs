/*
 * Signal carrying an entity ID and a currency; BattleAnimationMediator plays a collect effect at
 * that entity.
 */
using jalnemex.strategy.currency;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.animation
{
    public class EntityCurrencyAnimationSignal : Signal<int, CurrencyType>{}
}
