/*
 * Plain data for one transition between behaviour states: its conditions, from and to states, a
 * target, animations, the FallbackPahtfindingToStraight flag and a time.
 */
using System.Collections.Generic;

namespace jalnemex.strategy.ai
{
    public class BehaviorTransition : IBehaviorTransition
    {
        public List<IBehaviorCondition> Conditions { get; set; }

        public string FromState { get; set; }

        public string Target { get; set; }

        public string ToState { get; set; }

        public List<string> Animations { get; set; }

        public bool FallbackPahtfindingToStraight { get; set; }

        public float Time { get; set; }
    }
}
