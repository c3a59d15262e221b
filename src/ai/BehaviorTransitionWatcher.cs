using System.Collections.Generic;

namespace jalnemex.strategy.ai
{
    /// <summary>
    /// Watches the state a behaviour is entering; when all its conditions pass the behaviour is reset.
    /// </summary>
    public class BehaviorTransitionWatcher
    {
        public string ToState { get; set; }

        public List<IBehaviorCondition> Conditions { get; set; }

        public string RedirectToState { get; set; }
    }
}
