/*
 * Bundles a target entity with its data, coordinate and distance, and a kind that is None,
 * Building or Unit.
 */
using jalnemex.strategy.core;

namespace jalnemex.strategy.ai.targeting
{
    public struct TargetReponse
    {
        public GameEntity Target;
        public TargetData TargetData;
        public Coordinate Coordinate;
        public float Distance;
        public TargetReponseType TargetReponseType;
    }

    public enum TargetReponseType
    {
        None,
        Building,
        Unit
    }
}
