/*
 * Plain action records for unit views. BaseUnitAction pairs an ID with a UnitInstanceView.
 * ViewUnitMovement steps through a waypoint path, and ViewAnimationPlayback holds animator
 * playback fields.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace jalnemex.strategy.army.controller
{
    public class ViewUnitMovement : BaseUnitAction
    {
        public Animator Animator;

        public int CurrentWaypointIndex;

        public List<Vector3> Path;

        /// <summary>
        /// Indexed with the same CurrentWaypointIndex as Path, so both lists must line up entry by
        /// entry.
        /// </summary>
        public List<core.Coordinate> Coordinates;
        public DateTime ArriveAt { get; set; }

        public core.Coordinate CurrentCoordinate()
        {
            return Coordinates[CurrentWaypointIndex];
        }

        public Vector3 CurrentTarget()
        {
            return Path[CurrentWaypointIndex];
        }

        /// <summary>
        /// True once the index has moved past the last waypoint, for example index 3 on a
        /// three-point path.
        /// </summary>
        public bool TargetReached()
        {
            return CurrentWaypointIndex >= Path.Count;
        }

        /// <summary>
        /// Advances first, then reports whether a waypoint remains. After it returns false,
        /// CurrentTarget and CurrentCoordinate would index out of range.
        /// </summary>
        public bool MoveNext()
        {
            CurrentWaypointIndex++;
            return !TargetReached();
        }
    }

    public class ViewAnimationPlayback : BaseUnitAction
	{
		public Animator Animator;
		public int AnimationName;
		public int NextAnimation;
		public DateTime EndTime;
		public int FrameSet;
		public float Length;
	}

	public class BaseUnitAction
	{
		public UnitInstanceView View;
		public int ID;
	}
}
