using System.Collections.Generic;
using jalnemex.core.persistance;

namespace jalnemex.strategy.entity.obstacle
{
    /// <summary>
    /// Fixed set of obstacle entity types. A new obstacle type has to be added here by hand. Also
    /// holds the placed obstacles by entity ID and moves them between Idle and Removing.
    /// </summary>
    public class ObstacleSetModel
    {
        [Inject]
        public GameConfigs GameConfigs { get; set; }

        public HashSet<EntityType> EntityTypes;

        public Dictionary<int, ObstacleMutableModel> Instances = new Dictionary<int, ObstacleMutableModel>();

        private readonly ObstacleFiniteStateMachine obstacleStateMachine = new ObstacleFiniteStateMachine();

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

            obstacleStateMachine.CreateUndirectedTransition(ObstacleStateType.Idle, ObstacleCommandType.ToRemoving, ObstacleStateType.Removing, ObstacleCommandType.ToIdle);
        }

        public void AddObstacle(ObstacleMutableModel model)
        {
            Instances[model.ID] = model;
        }

        public void RemoveObstacle(int entityID)
        {
            Instances.Remove(entityID);
        }

        /// <summary>
        /// Null for an ID that is not an obstacle.
        /// </summary>
        public ObstacleMutableModel GetObstacleModelByID(int entityID)
        {
            ObstacleMutableModel model;
            return Instances.TryGetValue(entityID, out model) ? model : null;
        }

        public ObstacleImmutableModel GetObstacleDescription(EntityType entityType)
        {
            return GameConfigs.Get<ObstacleImmutableModel>(entityType);
        }

        public bool IsAnyObstacleBeingRemoved()
        {
            foreach (KeyValuePair<int, ObstacleMutableModel> pair in Instances)
            {
                if (pair.Value.StateType == ObstacleStateType.Removing)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The shared machine is reset to the obstacle's state, run, and the result copied back.
        /// </summary>
        public void ExecuteObstacleStateTransition(int entityID, ObstacleCommandType obstacleCommandType)
        {
            ObstacleMutableModel model = GetObstacleModelByID(entityID);
            if (model != null)
            {
                obstacleStateMachine.Initialize(model.StateType);
                obstacleStateMachine.ExecuteTransition(obstacleCommandType);
                model.StateType = obstacleStateMachine.State;
            }
        }
    }
}
