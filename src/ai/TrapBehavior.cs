/*
 * Declares a trap that waits in SEARCH_TARGET_TO_ATTACK while the target is dead. Once a target is
 * alive, it goes through HIDING_OFF and PLAYING_ANIMATION to DETONATE, which no entry leaves. It
 * differs from SeekMineBehavior only in ending at DETONATE instead of ATTACK.
 */
using System.Collections.Generic;
using jalnemex.strategy.core;

namespace jalnemex.strategy.ai
{
	public class TrapBehavior : BehaviorBase
	{
        public TrapBehavior()
        {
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
					Conditions = new List<IBehaviorCondition>()
					{
						new TargetAliveCondition()
					},
					ToState = "HIDING_OFF"
				},
				
				new BehaviorTransition()
				{
					FromState = "HIDING_OFF", 
					ToState = "PLAYING_ANIMATION"
				},
				
				new BehaviorTransition()
				{
					FromState = "PLAYING_ANIMATION",
					ToState = "DETONATE"
				},
				
				new BehaviorTransition()
				{
					FromState = "SEARCH_TARGET_TO_ATTACK",
					Conditions = new List<IBehaviorCondition>()
					{
						new TargetDeadCondition()
					},
					ToState = "SEARCH_TARGET_TO_ATTACK"
				},
			};
        }
	}
}
