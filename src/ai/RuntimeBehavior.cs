/*
 * Holds one entity's runtime state for the behavior tables. It keeps a stack of behaviors whose
 * top is the active one, the current transition, start and end times of the current action, a
 * path, building and battle targets, and flags for contract, range and visibility. PushBehavior
 * enters a nested table and clears the current transition. PopBehavior leaves it, and when the
 * popped entry is itself a transition, it restores that entry as current and marks the return.
 */
using System;
using System.Collections.Generic;
using jalnemex.core;
using jalnemex.strategy.core;

namespace jalnemex.strategy.ai
{
	public class RuntimeBehavior : IHaveID
	{
		private List<Coordinate> _path;

        private DateTime _currentActionStartTime;
        private DateTime _currentActionEndTime;

		public RuntimeBehavior()
		{
			Behaviors = new Stack<IBehavior>();
		}

        public int ID
        {
            get;
            set;
        }

        public DateTime CurrentActionStartTime
        {
            get
            {
                return _currentActionStartTime;
            }
            set
            {
                _currentActionStartTime = value;
            }
        }

        public DateTime CurrentActionEndTime
        {
            get
            {
                return _currentActionEndTime;
            }
            set
            {
                _currentActionEndTime = value;
            }
        }

        public float RandomValue
        {
            get;
            set;
        }
		
		public IBehaviorTransition CurrentTransition
		{
			get;
			set;
		}
		
		public bool HasTimeExit
		{
			get;
			set;
		}

		public List<Coordinate> Path
		{
			// Path is created empty on first read, so it is never null. It has no setter, so
			// callers fill and clear it in place.
			get { return _path ?? (_path = new List<Coordinate>()); }
		}

		public GameEntity VillagerTargetBuilding;

		public bool ReturnedFromSubStatemachine;
		
		public GameEntity HomeBuilding
		{
			get;
			set;
		}

		public GameEntity ContractBuilding
		{
			get;
			set;
		}

		public bool HaveContract
		{
			get;
			set;
		}

		public GameEntity GameEntity;

		protected Stack<IBehavior> Behaviors;

		public GameEntity BattleTarget
		{
			get;
			set;
		}

		public bool TargetAlive
		{
			get;
			set;
		}

		public bool TargetWithinRange
		{
			get;
			set;
		}

        public IBehavior Behavior
		{
			get
			{
				// Peek throws InvalidOperationException when nothing has been pushed, and the
				// constructor only creates an empty stack.
				return Behaviors.Peek();
			}
        }
		
		public void PushBehavior(IBehavior behavior)
		{
			Behaviors.Push(behavior);
			// Clearing CurrentTransition keeps a transition from the outer table from staying
			// current inside the pushed one.
			CurrentTransition = null;
        }
		
		public void PopBehavior()
		{
			// Pop throws InvalidOperationException on an empty stack.
			var behavior = Behaviors.Pop();
			
			if (behavior is IBehaviorTransition)
			{
				// A SubStateMachineTransition is both IBehavior and IBehaviorTransition, so
				// popping one makes it the current transition again and sets
				// ReturnedFromSubStatemachine. Nothing in this class resets that flag.
				CurrentTransition = behavior as IBehaviorTransition;
				ReturnedFromSubStatemachine = true;
			}
			else
			{
				CurrentTransition = null;
			}
		}

		public bool Visible
		{
			get;
			set;
		}

		public float LastCost;

		public int AttackIndex
		{
			get; set;
		}
	}
}
