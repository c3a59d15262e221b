using strange.extensions.signal.impl;

namespace jalnemex.strategy.power {
    //----------------------------------------------------------------------
    // Show power popup signal.
    //----------------------------------------------------------------------
    public class ShowPowerPopupSignal : Signal<PowerData>
    {
    }
}
