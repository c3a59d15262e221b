/*
 * Signal that carries an alert message type and its list of message parts.
 */
using strange.extensions.signal.impl;
using System.Collections.Generic;

namespace jalnemex.strategy.alerts
{
    public class ConstructAlertMessageSignal : Signal<AlertMessageType, List<object>> { }
}
