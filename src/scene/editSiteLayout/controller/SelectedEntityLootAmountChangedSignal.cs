/*
 * Signal carrying a currency type and an int amount, the two values the loot-amount command takes
 * by injection.
 */
using strange.extensions.signal.impl;
using jalnemex.strategy.entity;
using jalnemex.strategy.currency;
using jalnemex.core.collections;

namespace scene.editSiteLayout.controller
{
    public class SelectedEntityLootAmountChangedSignal : Signal<CurrencyType, int>
    {
    }
}
