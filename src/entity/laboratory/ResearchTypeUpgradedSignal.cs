/*
 * Signal carrying a research type and an int value.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.laboratory
{
    public class ResearchTypeUpgradedSignal : Signal<ResearchType, int>
    {
    }
}
