/*
 * Carries the inputs of an offence targeting query and the candidate results it produces; movement
 * counts as possible unless the movement mask is None.
 */
using System.Collections.Generic;
using jalnemex.core.collections;
using jalnemex.core.pools;
using jalnemex.strategy.core;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.health;
using UnityEngine;

namespace jalnemex.strategy.ai.targeting
{
    public class OffenceRequest
    {
        public GameEntity Offence;
        public float MinRange;
        public float MaxRange;

        public Coordinate OffencePosition;
        public List<TargetReponse> TargetReponses;

        public IComparableValue<OffenceResponse> Scoring;
        public MovementMask MovementMask;

        public TargetRange TargetRange;
      
        public int RequestLimit;

        public bool MovementPossible { get { return this.MovementMask != ai.targeting.MovementMask.None; } }
    }

    public class OffenceResponse
    {
        public GameEntity Offence;
        public GameEntity Defence;
        public List<Coordinate> Path;
        public float CoordinateDistance;

        public Coordinate PathfindingTarget;
        public float Cost;

        public OffenceResponse()
        {
        }

        /// <summary>
        /// Copies the entities, the distance and the pathfinding target, and copies the path
        /// element by element into this response's own list. That list must already be assigned,
        /// because the constructor leaves Path null.
        /// </summary>
        public void CopyFrom(OffenceResponse other)
        {
            this.Offence = other.Offence;
            this.Defence = other.Defence;
            this.Path.Clear();
            this.Path.AddRange(other.Path);
            this.CoordinateDistance = other.CoordinateDistance;
            this.PathfindingTarget = other.PathfindingTarget;
        }
    }
}
