using System.Collections.Generic;

namespace jalnemex.strategy.entity.obstacle
{
    /// <summary>
    /// Fixed set of obstacle entity types. A new obstacle type has to be added here by hand.
    /// </summary>
    public class ObstacleSetModel
    {
        public HashSet<EntityType> EntityTypes;

        public ObstacleSetModel()
        {
            EntityTypes = new HashSet<EntityType>()
            {
                EntityType.Airplane,
                EntityType.Car,
                EntityType.Junk,
                EntityType.Log,
                EntityType.Rock1,
                EntityType.Rock2,
                EntityType.Rock3,
                EntityType.Rock4,
                EntityType.Rock5,
                EntityType.Stump1,
                EntityType.Stump2,
                EntityType.Tires,
                EntityType.Tree1,
                EntityType.Tree2,
                EntityType.Altar,
                EntityType.Bomb,
                EntityType.Bones1,
                EntityType.Bones2,
                EntityType.Bones3,
                EntityType.Egg,
                EntityType.Rock6,
            };
        }
    }
}
