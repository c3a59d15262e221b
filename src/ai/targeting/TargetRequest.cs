/*
 * Describes a target search: where the offence stands, how many results to keep, how to sort and
 * filter them, and which movement is allowed.
 */
using jalnemex.core;
using jalnemex.core.collections;
using jalnemex.strategy.core;

namespace jalnemex.strategy.ai.targeting
{
    public class TargetRequest
    {
        public Coordinate OffencePosition;

        public int LimitCount;

        public IComparableValue<TargetReponse> Sorting;

        public IFilter<TargetReponse> Filter;


        public float Distance;

        public MovementMask MovementMask;

        public bool MovementPossible { get { return this.MovementMask != ai.targeting.MovementMask.None; } }
    }
}
