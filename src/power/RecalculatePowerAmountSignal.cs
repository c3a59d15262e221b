using strange.extensions.signal.impl;

namespace jalnemex.strategy.power {
    //----------------------------------------------------------------------
    // Recalculate power amount signal.
    //----------------------------------------------------------------------
    public class RecalculatePowerAmountSignal : Signal
    {
    }
}
