/*
 * A signal that carries a ResearchType and an int.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.laboratory
{
    public class UpdateResearch : Signal<ResearchType, int>
    {
    }
}
