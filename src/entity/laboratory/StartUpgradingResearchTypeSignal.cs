/*
 * A signal that carries a ResearchType and an int target ID, the same pair
 * StartUpgradingResearchTypeCommand receives by injection.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.laboratory
{
    public class StartUpgradingResearchTypeSignal : Signal<ResearchType,int>//ResearchType
    {
    }
}
