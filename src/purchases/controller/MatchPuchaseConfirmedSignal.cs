/*
 * Parameterless signal announcing a match purchase; it carries no payload.
 */
using strange.extensions.signal.impl;

namespace jalnemex.strategy.purchases.controller
{
    public class MatchPuchaseConfirmedSignal : Signal
    {
    }
}
