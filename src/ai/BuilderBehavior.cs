/*
 * Declares a builder's transitions, split by HaveContractCondition and NoContractCondition. With a
 * contract, the builder leaves INACTIVE or HIDING_ON for HIDING_OFF and pathfinds to a random
 * builder waypoint. From there it looks at the contract building, plays Work with Time 2.0 and
 * returns to INACTIVE. Without a contract, it pathfinds to its home building entrance and goes
 * from NAVIGATING to HIDING_ON.
 */
using System.Collections.Generic;

namespace jalnemex.strategy.ai
{
	public class BuilderBehavior : BehaviorBase
	{
		public BuilderBehavior()
		{
			States = new List<IBehaviorTransition>()
			{
				new BehaviorTransition() 
				{ 
					// NAVIGATING has two exits: LOOK_AT_TARGET under HaveContractCondition and
					// HIDING_ON under NoContractCondition. The contract flag seen at that point,
					// not the one seen when the trip began, picks where the trip ends.
					// FallbackPahtfindingToStraight is set on the PATHFIND to NAVIGATING entry and
					// on the no-contract INACTIVE to PATHFIND entry. No entry here leaves PATHFIND
					// on PathNotAvailableCondition.
					FromState = "INACTIVE", 
					ToState = "HIDING_OFF", 
					Conditions = new List<IBehaviorCondition>()
					{
						new HaveContractCondition() 
					}
				},

				new BehaviorTransition() 
				{ 
					FromState = "HIDING_ON", 
					ToState = "HIDING_OFF", 
					Conditions = new List<IBehaviorCondition>()
					{
						new HaveContractCondition() 
					}
				},

				new BehaviorTransition()
				{
					FromState = "HIDING_OFF",
					ToState = "PATHFIND",
					Conditions = new List<IBehaviorCondition>()
					{
						new HaveContractCondition()  
					},
					Target = "RANDOM_BUILDER_WP"
				},
				
				new BehaviorTransition()
				{
					FromState = "PATHFIND",
					ToState = "NAVIGATING",
                    Conditions = new List<IBehaviorCondition>()
                    {
                        new PathAvailableCondition()
                    },
					FallbackPahtfindingToStraight = true
				},

				new BehaviorTransition()
				{
					FromState = "NAVIGATING",
					ToState = "LOOK_AT_TARGET",
					Conditions = new List<IBehaviorCondition>()
					{
						new HaveContractCondition()
					},
					Target = "CONTRACT_BUILDING"
				},
				
				new BehaviorTransition()
				{
					FromState = "LOOK_AT_TARGET",
					ToState = "PLAYING_ANIMATION",
					Animations = new List<string>()
					{
						"Work"
					},

					Time = 2.0f
				},
				
				new BehaviorTransition()
				{
					FromState = "PLAYING_ANIMATION",
					ToState = "INACTIVE"
				},

				new BehaviorTransition()
				{
					FromState = "INACTIVE",
					ToState = "PATHFIND",
					Target = "HOME_BUILDING_ENTRANCE",
					Conditions = new List<IBehaviorCondition>()
					{
						new NoContractCondition()
					},
					FallbackPahtfindingToStraight = true
				},

				new BehaviorTransition()
				{
					FromState = "NAVIGATING",
					ToState = "HIDING_ON",
					Conditions = new List<IBehaviorCondition>()
					{
						new NoContractCondition()
					}
				}
			};
		}

        public override string Name
        {
            get
            {
                return "BUILDER";
            }
        }
	}
}
