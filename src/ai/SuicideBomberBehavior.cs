/*
 * Declares a bomber that searches for a live target, moves to NAVIGATING and then to DETONATE on
 * BATTLE_TARGET with Time 0.5. A dead or out-of-range target keeps it in SEARCH_TARGET_TO_ATTACK.
 * A watcher pairs NAVIGATING with TargetDeadCondition and names INACTIVE as its redirect, and
 * INACTIVE leads back to searching.
 */
using System.Collections.Generic;

namespace jalnemex.strategy.ai
{
	public class SuicideBomberBehavior : BehaviorBase
	{
        public SuicideBomberBehavior()
        {
			Watchers = new List<BehaviorTransitionWatcher>()
			{
				new BehaviorTransitionWatcher()
				{
					ToState = "NAVIGATING",
					Conditions = new List<IBehaviorCondition>()
					{
						new TargetDeadCondition()
					},
					RedirectToState = "INACTIVE"
				}
			};

            // NAVIGATING has a single exit, to DETONATE with no conditions. Only the watcher ties
            // a dead target to leaving NAVIGATING for INACTIVE.
            States = new List<IBehaviorTransition>()
            {
                new BehaviorTransition()
                {
                    FromState = "INACTIVE",
                    ToState = "SEARCH_TARGET_TO_ATTACK"
                },
                
                new BehaviorTransition()
                {
                    FromState = "SEARCH_TARGET_TO_ATTACK",
                    ToState = "NAVIGATING",
                    Conditions = new List<IBehaviorCondition>()
                    {
						new TargetAliveCondition()
                    }
                },
                
                new BehaviorTransition()
                {
                    FromState = "SEARCH_TARGET_TO_ATTACK",
                    ToState = "SEARCH_TARGET_TO_ATTACK",
                    Conditions = new List<IBehaviorCondition>()
                    {
						new TargetDeadOrNotWithinRange()
                    }
                },

				new BehaviorTransition()
				{
					FromState = "NAVIGATING",
					ToState = "DETONATE",
					Target = "BATTLE_TARGET",
					Time = 0.5f
				},

				new BehaviorTransition()
				{
					FromState = "ATTACK",
					ToState = "LOOK_AT_TARGET",
					Target = "BATTLE_TARGET"
				}
            };
		}

        public override string Name
        {
            get
            {
                // Returns the same name as UnitAttackBehavior.
                return "ATTACK";
            }
        }
	}
}
