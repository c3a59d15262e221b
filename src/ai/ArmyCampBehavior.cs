/*
 * Fills the inherited States list for an army camp unit whose Name is ARMY_CAMP_UNIT. A nested
 * table entered from JUST_CREATED places the unit once. The outer entries then form a wander loop:
 * pathfind to a random point within home, navigate, play Idle with Time 2.0, and return to
 * INACTIVE.
 */
using System.Collections.Generic;

namespace jalnemex.strategy.ai
{
	public class ArmyCampBehavior : BehaviorBase
	{
		public ArmyCampBehavior()
		{
			// When PATHFIND finds no path, PathNotAvailableCondition sends the unit back to
			// INACTIVE. The only outer exit from INACTIVE is another PATHFIND toward
			// RANDOM_WITHIN_HOME.
			States = new List<IBehaviorTransition>()
			{
                new SubStateMachineTransition() 
                { 
                    // The nested steps teleport to RANDOM_WITHIN_HOME instead of walking there,
                    // play BuildingWork at HOME and end at EXIT_STATEMACHINE. The outer ToState
                    // INACTIVE is the state the wander loop starts from.
                    FromState = "JUST_CREATED", 
					States = new List<IBehaviorTransition>()
					{
						new BehaviorTransition() 
						{
							FromState = "INACTIVE", 
							ToState = "TELEPORT", 
							Target = "RANDOM_WITHIN_HOME",
						},

						new BehaviorTransition() 
						{
							FromState = "TELEPORT", 
							ToState = "TARGET_PLAY_ANIMATION", 
							Target = "HOME",
							Animations = new List<string>() { "BuildingWork" },
						},

						new BehaviorTransition() 
						{ 
							FromState = "TARGET_PLAY_ANIMATION", 
							ToState = "EXIT_STATEMACHINE" 
						},
					}, 
					ToState = "INACTIVE" 
				},

				// Jostling
				new BehaviorTransition() 
				{ 
					FromState = "INACTIVE", 
					ToState = "PATHFIND", 
					Target = "RANDOM_WITHIN_HOME" 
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
					ToState = "INACTIVE",
                    Conditions = new List<IBehaviorCondition>()
                    {
						new PathNotAvailableCondition()
                    }
                },

				new BehaviorTransition()
				{
					FromState = "NAVIGATING",
					ToState = "PLAYING_ANIMATION",
					Animations = new List<string>()
					{
						"Idle"
					},

					Time = 2.0f
				},

				new BehaviorTransition()
				{
					FromState = "PLAYING_ANIMATION",
					ToState = "INACTIVE"
				}
			};
		}

        public override string Name
        {
			get
			{
				return "ARMY_CAMP_UNIT";
			}
        }
	}
}
