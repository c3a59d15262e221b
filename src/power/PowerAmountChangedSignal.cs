using strange.extensions.signal.impl;

namespace jalnemex.strategy.power {
    //----------------------------------------------------------------------
    // Power amount changed signal.
    //----------------------------------------------------------------------
    public class PowerAmountChangedSignal : Signal
    {
    }
}
