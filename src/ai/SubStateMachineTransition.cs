/*
 * Describes a transition that carries its own States list, so one entry of an outer table can hold
 * a nested table. It implements both IBehaviorTransition and IBehavior, so
 * RuntimeBehavior.PushBehavior can stack it, and PopBehavior turns it back into the current
 * transition.
 */
using System.Collections.Generic;

namespace jalnemex.strategy.ai
{
	public class SubStateMachineTransition : IBehaviorTransition, IBehavior
	{
		public List<IBehaviorCondition> Conditions
		{
			get;
			set;
		}

		public string FromState
		{
			get;
			set;
		}

		public string Target
		{
			get;
			set;
		}

		public string ToState
		{
			get;
			set;
		}

		public List<string> Animations
		{
			get;
			set;
		}

		public bool FallbackPahtfindingToStraight
		{
			get;
			set;
		}

		public float Time
		{
			get;
			set;
		}

		public List<IBehaviorTransition> States
		{
			get;
			set;
		}

		public List<BehaviorTransitionWatcher> Watchers
		{
			get;
			set;
		}

		public string Name
		{
			get;
			set;
		}
	}
}
