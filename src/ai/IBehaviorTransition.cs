/*
 * Describes one move from FromState to ToState, guarded by a list of conditions and carrying a
 * target name, animations, a time and a pathfinding fallback flag.
 */
using System.Collections.Generic;

namespace jalnemex.strategy.ai
{

    public interface IBehaviorTransition
    {
        List<IBehaviorCondition> Conditions { get; set; }

        string FromState { get; set; }

        string Target { get; set; }

        string ToState { get; set; }

        List<string> Animations { get; set; }

        bool FallbackPahtfindingToStraight { get; set; }

        float Time { get; set; }
    }
}
