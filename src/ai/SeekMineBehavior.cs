/*
 * Declares a mine that waits in SEARCH_TARGET_TO_ATTACK, staying there while the target is dead.
 * Once a target is alive, it goes through HIDING_OFF and PLAYING_ANIMATION to ATTACK. No entry
 * leaves ATTACK, so ATTACK is the last state this table reaches.
 */
using System.Collections.Generic;

namespace jalnemex.strategy.ai
{
	public class SeekMineBehavior : BehaviorBase
	{
        public SeekMineBehavior()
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
					FromState = "SEARCH_TARGET_TO_ATTACK",
					Conditions = new List<IBehaviorCondition>()
					{
						new TargetDeadCondition()
					},
					ToState = "SEARCH_TARGET_TO_ATTACK"
				},
				
				new BehaviorTransition()
				{
					FromState = "HIDING_OFF", 
					ToState = "PLAYING_ANIMATION"
				},
				
				new BehaviorTransition()
				{
					FromState = "PLAYING_ANIMATION",
					ToState = "ATTACK"
				}
			};
        }
	}
}
