/*
 * Declares a villager that switches between hiding at home and visiting buildings. A nested table
 * from JUST_CREATED pathfinds to a random villager building entrance, unhides, navigates, looks at
 * the target building, plays Idle and leaves through RANDOMIZE; its outer ToState is RANDOMIZE
 * too. From RANDOMIZE, HidingConditions and AnimationConditions, both set at 0.5, choose between
 * hiding at the home entrance and another building visit. Hiding ends in INACTIVE, which leads
 * back to JUST_CREATED and the nested table.
 */
using System.Collections.Generic;

namespace jalnemex.strategy.ai
{
    public class VillagerBehavior : BehaviorBase
    {
		public VillagerBehavior()
		{
            // Each hiding step repeats HidingConditions and each visiting step repeats
            // AnimationConditions. So NAVIGATING, LOOK_AT_TARGET and PLAYING_ANIMATION each have
            // exits of both kinds, told apart by the same test that guards the RANDOMIZE exit. The
            // hiding NAVIGATING to HIDING_ON entry also carries Time 5.
            States = new List<IBehaviorTransition>()
            {
				// after battle
                new BehaviorTransition() 
                { 
					// INACTIVE's only exit is JUST_CREATED, so every hiding round ends by
					// rerunning the nested building visit.
					FromState = "INACTIVE", 
					ToState = "JUST_CREATED"
                },

                // navigate towards building entrance, animate working
				new SubStateMachineTransition() 
				{ 
					FromState = "JUST_CREATED", 
					States = new List<IBehaviorTransition>()
					{
						new BehaviorTransition() 
						{ 
							// If no path to the entrance exists, the nested table exits straight
							// from PATHFIND and skips HIDING_OFF. The villager then reaches
							// RANDOMIZE without that unhide step.
							FromState = "INACTIVE", 
							ToState = "PATHFIND", 
							Target = "RANDOM_VILLAGER_BUILDING_ENTRANCE" 
						},

						new BehaviorTransition() 
						{ 
							FromState = "PATHFIND", 
							ToState = "HIDING_OFF", 
							Conditions = new List<IBehaviorCondition>()
                    		{
                       			new PathAvailableCondition()
                    		}
						},

						new BehaviorTransition() 
						{ 
							FromState = "HIDING_OFF", 
							ToState = "NAVIGATING"
						},
						
						new BehaviorTransition()
						{
							FromState = "PATHFIND",
							ToState = "EXIT_STATEMACHINE",
							Conditions = new List<IBehaviorCondition>()
							{
								new PathNotAvailableCondition()
							}
						},

                        new BehaviorTransition()
						{
							FromState = "NAVIGATING",
							ToState = "LOOK_AT_TARGET",
							Target = "VILLAGER_TARGET_BUILDING"
						},

						new BehaviorTransition()
						{
							FromState = "LOOK_AT_TARGET",
							ToState = "PLAYING_ANIMATION",
							Time = 2.0f,
							Animations = new List<string>()
							{
								"Idle"
							}
						},

						new BehaviorTransition()
						{
							FromState = "PLAYING_ANIMATION",
							ToState = "RANDOMIZE"
						},

						new BehaviorTransition()
						{
							FromState = "RANDOMIZE",
							ToState = "EXIT_STATEMACHINE"
						}
					}, 
					ToState = "RANDOMIZE" 
				},

				// Jostling
				new BehaviorTransition() 
				{ 
					FromState = "RANDOMIZE", 
					ToState = "PATHFIND", 
					Conditions = HidingConditions(),
					Target = "HOME_BUILDING_ENTRANCE" 
				},

                new BehaviorTransition()
                {
                    FromState = "PATHFIND",
                    ToState = "NAVIGATING",
                    Conditions = new List<IBehaviorCondition>()
                    {
                        new PathAvailableCondition()
                    }
                },


                new BehaviorTransition()
                {
                    FromState = "PATHFIND",
                    ToState = "RANDOMIZE",
                    Conditions = new List<IBehaviorCondition>()
                    {
                        new PathNotAvailableCondition()
                    }
                },

				new BehaviorTransition()
				{
					FromState = "NAVIGATING",
					ToState = "HIDING_ON",
					Time = 5,
					Conditions = HidingConditions()
				},

				new BehaviorTransition()
				{
					FromState = "HIDING_ON",
					ToState = "INACTIVE",
					Conditions = HidingConditions()
				},

				// Animation
				new BehaviorTransition() 
				{ 
					FromState = "RANDOMIZE", 
					ToState = "PATHFIND", 
					Conditions = AnimationConditions(),
					Target = "RANDOM_VILLAGER_BUILDING_ENTRANCE" 
				},

				new BehaviorTransition() 
				{ 
					FromState = "NAVIGATING", 
					ToState = "LOOK_AT_TARGET", 
					Target = "VILLAGER_TARGET_BUILDING",
					Conditions = AnimationConditions()
				},

				new BehaviorTransition() 
				{ 
					FromState = "LOOK_AT_TARGET", 
					ToState = "PLAYING_ANIMATION",
					Conditions = AnimationConditions(),
					Time = 2.0f,
					Animations = new List<string>()
					{
						"Idle"
					}
				},

				new BehaviorTransition() 
				{ 
					FromState = "PLAYING_ANIMATION", 
					ToState = "RANDOMIZE", 
					Conditions = AnimationConditions()
				}
			};
        }

        public override string Name
        {
            get
            {
                return "WANDERER_HOMEBASE";
            }
        }

		/// <summary>
		/// Each call builds a new list and condition, so no two transitions share a condition
		/// object. Its Value pairs with AnimationConditions' Value, and the two must change
		/// together.
		/// </summary>
		public List<IBehaviorCondition> HidingConditions()
		{
			return new List<IBehaviorCondition>()
			{
				new RandomLessThanCondition()
				{
					Value = 0.5f
				}
			};
		}

		/// <summary>
		/// A new list per call, like HidingConditions, with the same 0.5 Value.
		/// </summary>
		public List<IBehaviorCondition> AnimationConditions()
		{
			return new List<IBehaviorCondition>()
			{
				new RandomMoreThanEqualsCondition()
				{
					Value = 0.5f
				}
			};
		}
    }
}
