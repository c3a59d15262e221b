/*
 * Declares a tower that unhides before it attacks. From SEARCH_TARGET_TO_ATTACK, a live target
 * leads to HIDING_OFF while InvisibleCondition holds, or straight to LOOK_AT_TARGET when it is
 * within range. A dead or out-of-range target keeps the tower searching. LOOK_AT_TARGET always
 * moves on to ATTACK, which repeats while the target is in range and falls back to searching once
 * it is not.
 */
using System.Collections.Generic;

namespace jalnemex.strategy.ai
{
	public class HiddenDefenceTowerBehavior : BehaviorBase
	{
        public HiddenDefenceTowerBehavior()
        {
            States = new List<IBehaviorTransition>()
            {
                new BehaviorTransition()
                {
                    // HIDING_OFF has two exits to LOOK_AT_TARGET on BATTLE_TARGET. One needs the
                    // target alive plus VisibleCondition and carries Time 1; the other needs only
                    // the target alive and sets no Time. The LOOK_AT_TARGET reached directly from
                    // searching sets no Target, unlike the two from HIDING_OFF.
                    FromState = "INACTIVE",
                    ToState = "SEARCH_TARGET_TO_ATTACK"
                },
                
                new BehaviorTransition()
                {
                    FromState = "SEARCH_TARGET_TO_ATTACK",
                    Conditions = new List<IBehaviorCondition>()
                    {
                        new TargetAliveCondition(),
                        new InvisibleCondition()
                    },
                    ToState = "HIDING_OFF"
                },

                new BehaviorTransition()
                {
                    FromState = "HIDING_OFF",
                    Conditions = new List<IBehaviorCondition>()
                    {
                        new TargetAliveCondition(),
                        new VisibleCondition()
                    },
                    ToState = "LOOK_AT_TARGET",
                    Target = "BATTLE_TARGET",
					Time = 1
                },

				new BehaviorTransition()
				{
					FromState = "HIDING_OFF",
					Conditions = new List<IBehaviorCondition>()
					{
						new TargetAliveCondition()
					},
					ToState = "LOOK_AT_TARGET",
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
                    FromState = "SEARCH_TARGET_TO_ATTACK",
                    Conditions = new List<IBehaviorCondition>()
                    {
                        new TargetAliveCondition(),
                        new TargetWithinRange()
                    },
                    ToState = "LOOK_AT_TARGET"
                },

				new BehaviorTransition()
				{
					FromState = "LOOK_AT_TARGET",
					ToState = "ATTACK"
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
