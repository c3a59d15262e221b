using strange.extensions.signal.impl;

namespace jalnemex.strategy.power {
    //----------------------------------------------------------------------
    // Add power amount signal.
    //----------------------------------------------------------------------
    public class AddPowerAmountSignal : Signal<string, int>
    {
    }
}
