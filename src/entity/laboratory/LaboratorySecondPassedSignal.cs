/*
 * A signal with no parameters, named for a laboratory's per-second tick.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.laboratory
{
    public class LaboratorySecondPassedSignal : Signal
    {
    }
}
