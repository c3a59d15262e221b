/*
 * Connects health events to the health dialog view. On site start it gives the view its map,
 * sorting and resource services. When an entity's health changes, it fills a pooled
 * HealthDialogViewData with the config path, position, size and hitpoints and lets the view spawn,
 * update or remove that entity's dialog. Building dialogs move on reposition signals, unit dialogs
 * follow their unit views every LateUpdate, and a newly generated health set model clears all
 * dialogs.
 */
using jalnemex.core.pools;
using jalnemex.core.persistance;
using jalnemex.core.repositories;
using jalnemex.strategy.ai;
using jalnemex.strategy.buildings;
using jalnemex.strategy.core;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.dialog;
using jalnemex.strategy.entity.health;
using jalnemex.strategy.scene.loading;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.scene.site;
using jalnemex.strategy.services;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.battlesite
{
    public class HealthDialogSetMediator : Mediator
    {
        [Inject] public HealthDialogSetView View { get; set; }
        [Inject] public MapService MapService { get; set; }
        [Inject] public SortingOrderService SortingOrderService { get; set; }
        [Inject] public EntityService EntityService { get; set; }
        [Inject] public EntityHealthService EntityHealthService { get; set; }
        [Inject] public SiteStartedSignal SiteStartedSignal { get; set; }
        [Inject] public EntityViewRepositionedSignal EntityViewRepositionedSignal { get; set; }
        [Inject] public EntityHealthSetModelGeneratedSignal EntityHealthSetModelGeneratedSignal { get; set; }
        [Inject] public EntityHealthChangedSignal EntityHealthChangedSignal { get; set; }
        [Inject] public GameEntityService GameEntityService { get; set; }
        [Inject] public IResourceProvider ResourceProvider { get; set; }
        [Inject] public IUnindexedComponentRepository<GameEntityView, GameEntity> UnitInstanceViews { get; set; }
        [Inject] public LoadingModel LoadingModel { get; set; }
        [Inject] public GameConfigs GameConfigs { get; set; }

        public override void OnRegister()
        {
            SiteStartedSignal.AddListener(HandleSiteStartedSignal);
            EntityViewRepositionedSignal.AddListener(HandleEntityRepositionedSignal);
            EntityHealthChangedSignal.AddListener(HandleEntityHealthChanged);
            EntityHealthSetModelGeneratedSignal.AddListener(HandleCachedEntityHealthSetModelLoadedSignal);
        }

        public override void OnRemove()
        {
            SiteStartedSignal.RemoveListener(HandleSiteStartedSignal);
            EntityViewRepositionedSignal.RemoveListener(HandleEntityRepositionedSignal);
            EntityHealthChangedSignal.RemoveListener(HandleEntityHealthChanged);
            EntityHealthSetModelGeneratedSignal.RemoveListener(HandleCachedEntityHealthSetModelLoadedSignal);
        }

        private void HandleSiteStartedSignal()
        {
            // Must run before any dialog is spawned or moved, because the view uses these services
            // to load prefabs and to position them.
            View.SetServices(MapService, SortingOrderService, ResourceProvider);
        }

        private void HandleCachedEntityHealthSetModelLoadedSignal()
        {
            View.ClearAll();
        }

        private void HandleEntityRepositionedSignal(int entityID, UnityEngine.Vector2 position, bool isPlaceable)
        {
            // The ID is always wrapped as a building entity; isPlaceable is not used.
            View.RepositionDialog(GameEntity.Building(entityID), position);
        }

        /// <summary>
        /// Runs after all Update calls, so each dialog is placed at its unit's transform position
        /// after this frame's Update-time movement.
        /// </summary>
        private void LateUpdate()
        {
            for (int i = 0; i < UnitInstanceViews.Count(); i++)
            {
                GameEntityView unitInstanceView = UnitInstanceViews[i];
                UnityEngine.Transform unitInstanceViewTransform = unitInstanceView.Root.AsTransform();
                
                // Units whose root has no transform are skipped.
                if(unitInstanceViewTransform != null)
                {
                    View.RepositionDialogWorldCoordinates(unitInstanceView.GameEntity, unitInstanceViewTransform.position);
                }
            }
        }

        private void HandleEntityHealthChanged(GameEntity gameEntity)
        {
            DialogConfigEntry dialogConfigEntry = GameConfigs.Get<DialogConfigEntry>(DialogType.Health); 
            HealthDialogViewData viewData = SharedPools.Default<HealthDialogViewData>().Allocate();
            Coordinate coordinate = GameEntityService.GetCoordinatePosition(gameEntity);
            
            viewData.PrefabPath = dialogConfigEntry.Path; 
            viewData.Entity = gameEntity;
            viewData.Position = Coordinate.ToVector2(coordinate);
            // Units always count as size 1; other entities use their view size, which the view
            // uses to offset the dialog.
            viewData.Size = gameEntity.Type == GameEntityType.Unit ? 1 : EntityService.GetViewSize(gameEntity.ID);
            viewData.Hitpoints = EntityHealthService.GetHitpoints(gameEntity);
            viewData.MaxHitpoints = EntityHealthService.GetMaxHitpoints(gameEntity);
            
            View.SetHealthDialogValues(viewData);
            // The view reads the data synchronously and copies the fields it keeps into its own
            // DialogView, so the pooled object can be returned at once.
            SharedPools.Default<HealthDialogViewData>().Free(ref viewData);
        }
    }
}
