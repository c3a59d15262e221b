/*
 * A signal with no parameters, named for the research set save.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.laboratory
{
    public class SaveResearchSetModelSignal : Signal
    {
    }
}
