/*
 * A signal with no parameters, named for the laboratory set save.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.laboratory
{
    public class SaveLaboratorySetModelSignal : Signal
    {
    }
}
