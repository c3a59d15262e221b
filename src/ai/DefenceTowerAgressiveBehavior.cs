/*
 * Declares a tower that only searches and attacks. INACTIVE goes straight to
 * SEARCH_TARGET_TO_ATTACK. From there, a live target within range leads to ATTACK on
 * BATTLE_TARGET, while a dead or out-of-range target loops back to searching. ATTACK repeats while
 * the target stays within range and returns to searching once it does not.
 */
using System.Collections.Generic;

namespace jalnemex.strategy.ai
{
	public class DefenceTowerAgressiveBehavior : BehaviorBase
	{
        public DefenceTowerAgressiveBehavior()
        {
            States = new List<IBehaviorTransition>()
            {
                new BehaviorTransition()
                {
                    // No PATHFIND or NAVIGATING state appears, so the tower never moves. A target
                    // that leaves range only sends it back to SEARCH_TARGET_TO_ATTACK. The ATTACK
                    // self-loop checks range alone, not TargetAliveCondition.
                    FromState = "INACTIVE",
                    ToState = "SEARCH_TARGET_TO_ATTACK"
                },
                
                new BehaviorTransition()
                {
                    FromState = "SEARCH_TARGET_TO_ATTACK",
                    Conditions = new List<IBehaviorCondition>()
                    {
                        new TargetAliveCondition(),
                        new TargetWithinRange()
                    },
                    ToState = "ATTACK",
                    Target = "BATTLE_TARGET"
                },
                
                new BehaviorTransition()
                {
                    FromState = "SEARCH_TARGET_TO_ATTACK",
                    Conditions = new List<IBehaviorCondition>()
                    {
                        new TargetDeadOrNotWithinRange()
                    },
                    ToState = "SEARCH_TARGET_TO_ATTACK"
                },
                
                new BehaviorTransition()
                {
                    FromState = "ATTACK",
                    ToState = "ATTACK",
                    Conditions = new List<IBehaviorCondition>()
                    {
                        new TargetWithinRange()
                    }
                },
                
                new BehaviorTransition()
                {
                    FromState = "ATTACK",
                    ToState = "SEARCH_TARGET_TO_ATTACK",
                    Conditions = new List<IBehaviorCondition>()
                    {
                        new TargetNotWithinRange()
                    }
                }
            };
        }
	}
}
