/*
 * A signal with one int payload and no members of its own.
 */
namespace jalnemex.strategy.starBonus
{
    using strange.extensions.signal.impl;

    public class IncreaseStarBonusStarCountSignal : Signal<int>
    {
    }
}
