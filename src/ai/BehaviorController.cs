using jalnemex.core.repositories;
using jalnemex.strategy.core;
using jalnemex.strategy.entity;

namespace jalnemex.strategy.ai
{
    /// <summary>
    /// Gives a building finished at home the behaviour LoadHomesiteBuildingBehaviorsCommand gives
    /// the buildings loaded with the base: a tower turns idly to a random rotation; other buildings
    /// get none.
    /// </summary>
    public class BehaviorController
    {
        [Inject]
        public IComponentRepository<RuntimeBehavior, GameEntity> RuntimeBehaviors { get; set; }

        [Inject]
        public EntityService EntityService { get; set; }

        public void AssignHomesiteBehavior(GameEntity building)
        {
            if (!LoadHomesiteBuildingBehaviorsCommand.TowerTypes.Contains(EntityService.GetType(building.ID)))
            {
                return;
            }

            var runtime = new RuntimeBehavior();
            runtime.GameEntity = building;
            runtime.Visible = true;
            runtime.PushBehavior(new DefenceTowerPeacefulBehavior());
            RuntimeBehaviors.Add(runtime);
        }
    }
}
