/*
 * A signal that carries the ResearchType being selected.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.laboratory
{
    public class SelectResearchSignal : Signal<ResearchType>
    {

    }
}
