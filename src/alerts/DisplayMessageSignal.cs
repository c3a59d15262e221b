/*
 * Signal that carries finished alert text and the alert type to display it with.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.alerts
{
    public class DisplayMessageSignal : Signal<string, AlertType> { }
}
