/*
 * Describes a named behavior as lists of state transitions and watchers, plus a struct that names
 * an attacker and its target entity.
 */
using System.Collections.Generic;

namespace jalnemex.strategy.ai
{
    public interface IBehavior
    {
        string Name { get; set; }

        List<IBehaviorTransition> States { get; set; }

        List<BehaviorTransitionWatcher> Watchers { get; set; }
    }
	
	public struct EntitySetAttackInfo
	{
		public core.GameEntity Attacker;
		public core.GameEntity Target;
	}
}
