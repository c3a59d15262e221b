/*
 * Declares a unit's attack table. A nested table from JUST_CREATED steps through INACTIVE,
 * SEARCH_TARGET_TO_ATTACK, TARGET_SELECTED and NAVIGATING to EXIT_STATEMACHINE, and names ATTACK
 * as its outer ToState. The outer table then cycles. Searching leads to NAVIGATING for a live
 * target out of range, to ATTACK for one within range, and back to itself for a dead one.
 * NAVIGATING and ATTACK go to ATTACK while the target lives and return to searching once it dies.
 */
using System.Collections.Generic;

namespace jalnemex.strategy.ai
{
    public class UnitAttackBehavior : BehaviorBase
    {
        public UnitAttackBehavior()
        {
			// The watcher pairs NAVIGATING with TargetDeadCondition and redirects to INACTIVE,
			// from which the outer table searches again. The outer table also has its own
			// NAVIGATING to SEARCH_TARGET_TO_ATTACK entry for a dead target.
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

			// NAVIGATING goes to ATTACK on TargetAliveCondition with no range check. ATTACK
			// repeats on TargetAliveCondition alone, so in this table a live target that moves out
			// of range keeps the unit in ATTACK.
			States = new List<IBehaviorTransition>()
            {
                new SubStateMachineTransition()
                {
                    // No nested entry has conditions or a Target. The first pass therefore reaches
                    // NAVIGATING and exits to ATTACK without the alive or range tests the outer
                    // entries use.
                    FromState = "JUST_CREATED",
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
                            ToState = "TARGET_SELECTED"
                        },
                        
                        new BehaviorTransition()
                        {                            
                            FromState = "TARGET_SELECTED",     
                            ToState = "NAVIGATING",                       
                        },                        
                        
                        new BehaviorTransition()
                        {
                            FromState = "NAVIGATING",
                            ToState = "EXIT_STATEMACHINE"
                        },
                    },
                    ToState = "ATTACK"
                },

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
                        new TargetAliveCondition(),
                        new TargetNotWithinRange()
                    }
				},
				
				new BehaviorTransition()
				{
					FromState = "SEARCH_TARGET_TO_ATTACK",
					ToState = "ATTACK",
					Conditions = new List<IBehaviorCondition>()
					{
						new TargetAliveCondition(),
						new TargetWithinRange()
					}
				},
				
				new BehaviorTransition()
				{
					FromState = "SEARCH_TARGET_TO_ATTACK",
					ToState = "SEARCH_TARGET_TO_ATTACK",
					Conditions = new List<IBehaviorCondition>()
					{
						new TargetDeadCondition()
					}
				},
				
				new BehaviorTransition()
				{
					FromState = "NAVIGATING",
					ToState = "ATTACK",
					Conditions = new List<IBehaviorCondition>()
					{
						new TargetAliveCondition()
					}
				},
				
				new BehaviorTransition()
				{
					FromState = "ATTACK",
					ToState = "ATTACK",
					Conditions = new List<IBehaviorCondition>()
					{
						new TargetAliveCondition()
					}
				},
				
				new BehaviorTransition()
				{
					FromState = "ATTACK",
					ToState = "SEARCH_TARGET_TO_ATTACK",
					Conditions = new List<IBehaviorCondition>()
					{
						new TargetDeadCondition()
					}
				},
				
				new BehaviorTransition()
				{
					FromState = "NAVIGATING",
					ToState = "SEARCH_TARGET_TO_ATTACK",
					Conditions = new List<IBehaviorCondition>()
					{
						new TargetDeadCondition()
					}
				},
            };
		}

        public override string Name
        {
            get
            {
                return "ATTACK";
            }
        }
    }
}
