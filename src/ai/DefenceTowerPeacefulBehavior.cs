/*
 * Declares an idle tower that leaves INACTIVE for RANDOM_LOOK_ROTATION and then repeats that
 * state. Each of its two transitions carries Time 3.0 and has no conditions or target.
 */
using System.Collections.Generic;

namespace jalnemex.strategy.ai
{
	public class DefenceTowerPeacefulBehavior : BehaviorBase
	{
        public DefenceTowerPeacefulBehavior()
        {
            States = new List<IBehaviorTransition>()
            {
				new BehaviorTransition() 
				{ 
					FromState = "INACTIVE", 
                    ToState = "RANDOM_LOOK_ROTATION",
					Time = 3.0f
				},
                
				new BehaviorTransition() 
				{ 
					FromState = "RANDOM_LOOK_ROTATION",
                    ToState = "RANDOM_LOOK_ROTATION",
					Time = 3.0f
				}
            };
        }
	}
}
