using jalnemex.strategy.entity;

namespace core.spriteanimations
{
    /// <summary>
    /// Sorting order of a unit's body outside buildings: flying units draw above everything on the
    /// ground, ground units at the body order of buildings.
    /// </summary>
    public static class EntitySortingOrder
    {
        public const int GroundUnit = 400;
        public const int FlyingUnit = 460;

        public static int GetSortingOrderForUnitType(EntityType entityType)
        {
            switch (entityType)
            {
                case EntityType.Aviator:
                case EntityType.AirBomber:
                    return FlyingUnit;
                default:
                    return GroundUnit;
            }
        }
    }
}
