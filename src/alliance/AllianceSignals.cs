/*
 * Signals for alliance events: three with no arguments for join, leave and update, and one that
 * carries a ranking model.
 */
using strange.extensions.signal.impl;
using UnityEngine;
using jalnemex.core.extensions;

namespace jalnemex.strategy.alliance
{
    public class AllianceTopSignal : Signal<AllianceTopModel>
    {
    }

    public class AllianceJoinedSignal : Signal
    {
    }

    public class AllianceLeaveSignal : Signal
    {
    }

    public class AllianceUpdatedSignal : Signal
    {
    }
}
