/*
 * Signal Translate dispatches for the update_vip method.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.http.controller
{
    public class HttpUpdateVipSignal : Signal
    {
    }
}
