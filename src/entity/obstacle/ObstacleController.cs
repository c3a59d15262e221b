/*
 * Handles the end of an obstacle's life. On PostConstruct it subscribes to three signals. A
 * removal request looks up the entity and re-dispatches it, with its type, as
 * ObstacleRemovedSignal. That signal deselects the entity, grants its award, removes it and frees
 * its builder dock. A cancel only frees the builder dock. The award comes from the obstacle's
 * award config, picked by the current headquarters level.
 */
using entity.controller;
using jalnemex.core.collections;
using jalnemex.core.persistance;
using jalnemex.strategy.animation;
using jalnemex.strategy.currency;
using jalnemex.strategy.currency.controller;
using jalnemex.strategy.experience;
using jalnemex.strategy.services;

namespace jalnemex.strategy.entity.obstacle
{
    public class  ObstacleController
    {
        #region Injected

        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public ObstacleRemovedSignal ObstacleRemovedSignal { get; set; }

        [Inject]
        public RemoveObstacleSignal RemoveObstacleSignal { get; set; }

        [Inject]
        public EntityController EntityController { get; set; }

        [Inject]
        public ObstacleRemovalCanceledSignal ObstacleRemovalCanceledSignal { get; set; }

        #endregion

        [Inject]
        public CurrencyIncreaseAmountSignal CurrencyIncreaseAmountSignal { get; set; }
        
        
        [Inject]
        public AddExperienceSignal AddExperienceSignal { get; set; }
        
        [Inject]
        public EntityCurrencyAnimationSignal EntityCurrencyAnimationSignal { get; set; }
        
        [Inject]
        public ContractService ContractService { get; set; }
        
        [Inject]
        public GameConfigs GameConfigs { get; set; }
        

        #region BindedMethods

        /// <summary>
        /// Listeners are added only after injection, since the injected signal properties are still
        /// null in the constructor.
        /// </summary>
        [PostConstruct]
        public void PostConstruct()
        {
            RemoveObstacleSignal.AddListener(RemoveObstacle);
            ObstacleRemovedSignal.AddListener(OnObstacleRemovedSignal);
            ObstacleRemovalCanceledSignal.AddListener(ObstacleRemovalCanceled);
        }

        #endregion

        #region Methods

        private void ObstacleRemovalCanceled(int entityId)
        {
            EntityController.RemoveEntityFromBuildersDock(entityId);
        }

        private void OnObstacleRemovedSignal(int entityId, EntityType type)
        {
            EntityController.DeselectEntity(entityId);
            // Awarding happens before RemoveEntity, so the currency animation for this ID is
            // dispatched while the entity still exists.
            GiveAwardForObstacleTypeRemoval(entityId, type);
            EntityController.RemoveEntity(entityId);
            EntityController.RemoveEntityFromBuildersDock(entityId);
        }


        private void RemoveObstacle(int entityId)
        {
            var model = EntitySetModel.GetEntityModelByID(entityId);
            // An unknown ID stops here, so no removal signal fires.
            if (model == null)
            {
                return;
            }

            var obstacleEntityType = model.Type;
            ObstacleRemovedSignal.Dispatch(entityId, obstacleEntityType);
        }

        public void GiveAwardForObstacleTypeRemoval(int entityId, EntityType type)
        {
            ObstacleAwardConfigEntry entry = GameConfigs.Get<ObstacleAwardConfigEntry>(type);
            // Types without an award entry give no currency, experience or animation.
            if (entry != null)
            {
                CurrencyType currencyType = entry.AwardCurrencyType;
                int headquarterLevel = EntitySetModel.GetEntityInstanceLevel(EntityType.Headquarters);

                
                // For example, with the headquarters at level 3, the amount is the table's level-3
                // value.
                int awardAmount = entry.Award.TryGet(headquarterLevel);
                CurrencyIncreaseAmountSignal.Dispatch(currencyType, awardAmount);

                AddExperienceSignal.Dispatch(entry.Experience);

                EntityCurrencyAnimationSignal.Dispatch(entityId, currencyType);
            }
        }

        #endregion
    }
}
