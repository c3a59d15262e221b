/*
 * Parameterless signal that starts construction of the selected entity.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.construction
{
    public class StartSelectedEntityConstructionSignal : Signal { }
}
