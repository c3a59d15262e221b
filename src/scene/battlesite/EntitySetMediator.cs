/*
 * Mediator that keeps the battle-site entity view in step with model signals. When the battle site
 * starts, it hands the view its sorting-order and map services. When the entity set model loads,
 * it rebuilds all entity views and then announces EntitySetViewInitializedSignal. It applies
 * stealth visibility either in bulk or per entity, and it swaps destroyed buildings for rubble
 * sprites.
 */
using System;
using jalnemex.strategy.core;
using jalnemex.strategy.entity.stealth;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.services;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.battlesite
{
    public class EntitySetMediator : BaseEntitySetMediator
    {
        [Inject]
        public BattleSiteEntitySetView View { get; set; }

        [Inject]
        public AtlasHelper AtlasHelper { get; set; }

        [Inject]
        public entity.rubble.EntityRubbleService EntityRubbleService { get; set; }

        /// <summary>
        /// Gives the base mediator the injected battle-site view, so inherited members work on the
        /// same instance as this class.
        /// </summary>
        protected override EntitySetView EntitySetView { get { return View; } }

        [Inject]
        public EntityStealthService EntityStealthService { get; set; }

        [Inject]
        public EntityStealthSetModel EntityStealthSetModel { get; set; }

        [Inject]
        public BattleSiteStartedSignal BattleSiteStartedSignal { get; set; }

        [Inject]
        public EntityVisibilityChangedSignal EntityVisibilityChangedSignal { get; set; }

        [Inject]
        public EntitySetViewInitializedSignal EntitySetViewInitializedSignal { get; set; }

        [Inject]
        public EntitySetModelLoadedSignal EntitySetModelLoadedSignal { get; set; }

        [Inject]
        public EntityStealthSetModelGeneratedSignal EntityStealthSetModelGeneratedSignal { get; set; }

        [Inject]
        public SortingOrderService SortingOrderService { get; set; }

        [Inject]
        public MapService MapService { get; set; }

        [Inject]
        public entity.health.EntityDestroyedSignal EntityDestroyedSignal { get; set; }

        public override void OnRegister()
        {
            BattleSiteStartedSignal.AddListener(HandleBattleSiteStartedSignal);

            EntitySetModelLoadedSignal.AddListener(HandleEntitySetModelLoadedSignal);
            EntityStealthSetModelGeneratedSignal.AddListener(HandleEntityStealthSetModelGeneratedSignal);

            EntityVisibilityChangedSignal.AddListener(HandleEntityVisibilityChangedSignal);
            EntityDestroyedSignal.AddListener(OnEntityDestroyed);
        }

        /// <summary>
        /// Only buildings get rubble. The entity ID selects the rubble sprite paths and the Opaque
        /// path is looked up in the atlas. When the atlas has no such sprite, the view is left
        /// unchanged.
        /// </summary>
        private void OnEntityDestroyed(GameEntity gameEntity)
        {
            if(gameEntity.Type == GameEntityType.Building)
            {
                int entityID = gameEntity.ID;
                var rubbleSpritePaths = EntityRubbleService.GetRubbleSpritePath(entityID);
                var replacedSprite = AtlasHelper.GetSprite(rubbleSpritePaths.Opaque);

                if (replacedSprite != null) {
                    View.DisplayRubble(entityID, replacedSprite);
                }
            }
        }

        public override void OnRemove()
        {
            BattleSiteStartedSignal.RemoveListener(HandleBattleSiteStartedSignal);

            EntityStealthSetModelGeneratedSignal.RemoveListener(HandleEntityStealthSetModelGeneratedSignal);

            EntityVisibilityChangedSignal.RemoveListener(HandleEntityVisibilityChangedSignal);
        }

        private void HandleBattleSiteStartedSignal()
        {
            View.SetServices(SortingOrderService, MapService);
        }

        /// <summary>
        /// The view is cleared before the base class's SetViewDatas fills it again, so views from
        /// the previous entity set do not remain. The initialized signal goes out last, once the
        /// views exist; WallSetMediator reacts to it by refreshing every wall view.
        /// </summary>
        private void HandleEntitySetModelLoadedSignal()
        {
            View.Clear();

            SetViewDatas();

            EntitySetViewInitializedSignal.Dispatch();
        }

        /// <summary>
        /// Applies every InstanceVisibility entry in one pass once the stealth model is generated.
        /// Each key is used as an entity ID and each value as its visible flag. Later single
        /// changes arrive through HandleEntityVisibilityChangedSignal.
        /// </summary>
        private void HandleEntityStealthSetModelGeneratedSignal()
        {
            foreach(var visibility in EntityStealthSetModel.InstanceVisibility)
            {
                View.SetEntityVisibility(visibility.Key, visibility.Value);
            }
        }

        private void HandleEntityVisibilityChangedSignal(int entityID, bool visible)
        {
            View.SetEntityVisibility(entityID, visible);
        }
    }
}
