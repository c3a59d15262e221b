using System.Collections.Generic;
using jalnemex.core;

namespace jalnemex.strategy.ai
{
    /// <summary>
    /// A behaviour setup: its transitions and watchers, kept in a repository under its ID.
    /// </summary>
    public abstract class BehaviorBase : IBehavior, IHaveID
    {
        public int ID { get; set; }

        public virtual string Name { get; set; }

        public List<IBehaviorTransition> States { get; set; }

        public List<BehaviorTransitionWatcher> Watchers { get; set; }

        /// <summary>
        /// The first transition leaving the named state, or null.
        /// </summary>
        public IBehaviorTransition GetFirstByName(string name)
        {
            for (int i = 0; i < States.Count; i++)
            {
                if (States[i].FromState == name)
                {
                    return States[i];
                }
            }
            return null;
        }
    }
}
