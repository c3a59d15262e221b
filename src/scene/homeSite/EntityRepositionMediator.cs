/*
 * Drives the move arrows and placement carpets shown under selected entities. It listens to
 * selection, rotation, reposition, move and removal signals and turns them into calls on
 * EntityRepositionView. The view receives its sorting and map services when the site starts, and
 * it needs them before any RepositionCanvas call. Selection builds one carpet per selected
 * non-obstacle entity, placed by its offset from the first entity. Later reposition signals pass
 * only the first entity's position, and the view applies the stored offsets to the rest. Entities
 * whose type is in ObstacleSetModel never get a carpet.
 */
using System.Collections.Generic;
using jalnemex.core.persistance;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.obstacle;
using jalnemex.strategy.repositionCarpets;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.scene.site;
using jalnemex.strategy.services;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.homesite
{
    public class EntityRepositionMediator : Mediator
    {
        [Inject]
        public EntityRepositionView View { get; set; }
        
        [Inject]
        public EntitySetModel EntitySetModel { get; set; }
        
        [Inject]
        public EntityService EntityService { get; set; }
        
        [Inject]
        public ObstacleSetModel ObstacleSetModel { get; set; }
        
        [Inject]
        public SiteStartedSignal SiteStartedSignal { get; set; }
        
        [Inject]
        public EntityRemovedSignal EntityRemovedSignal { get; set; }
        
        [Inject]
        public EntitySelectedSignal EntitySelectedSignal { get; set; }
        
        [Inject]
        public EntitiesSelectedSignal EntitiesSelectedSignal { get; set; }
        
        [Inject]
        public EntityDeselectedSignal EntityDeselectedSignal { get; set; }
        
        [Inject]
        public EntitiesDeselectedSignal EntitiesDeselectedSignal { get; set; }
        
        [Inject]
        public EntitiesRotatedSignal EntitiesRotatedSignal { get; set; }
        
        [Inject]
        public EntityViewMovedSignal EntityViewMovedSignal { get; set; }

        [Inject]
        public EntityViewRepositionedSignal EntityViewRepositionedSignal { get; set; }
        
        [Inject]
        public EntityViewsRepositionedSignal EntityViewsRepositionedSignal { get; set; }

        [Inject]
        public EntityRepositionAppliedSignal EntityRepositionAppliedSignal { get; set; }

        [Inject]
        public AtlasHelper AtlasHelper { get; set; }

        [Inject]
        public SortingOrderService SortingOrderService { get; set; }

        [Inject]
        public MapService MapService { get; set; }

        [Inject]
        public PurchaseModel PurchaseModel { get; set; }

        [Inject]
        public GameConfigs GameConfigs { get; set; }

        public override void OnRegister()
        {
            SiteStartedSignal.AddListener(HandleHomeSiteStartedSignal);
            EntitySelectedSignal.AddListener(HandleEntitySelectedSignal);
            EntitiesSelectedSignal.AddListener(HandleEntitiesSelectedSignal);
            EntitiesRotatedSignal.AddListener(HandleEntitiesRotatedSignal);
            EntityDeselectedSignal.AddListener(HandleEntityDeselectedSignal);
            EntitiesDeselectedSignal.AddListener(HandleEntitiesDeselectedSignal);
            EntityViewRepositionedSignal.AddListener(HandleEntityViewRepositionedSignal);
            EntityViewsRepositionedSignal.AddListener(HandleEntityViewsRepositionedSignal);
            // Removing an entity goes through the same handler as deselection, so the arrows and
            // carpets hide once nothing is left selected.
            EntityRemovedSignal.AddListener(HandleEntityDeselectedSignal);
            EntityRepositionAppliedSignal.AddListener(HandleEntityRepositionAppliedSignal);
            EntityViewMovedSignal.AddListener(HandleEntityViewMovedSignal);
        }

        public override void OnRemove()
        {
            // Unsubscribes exactly the listeners added in OnRegister, including the removal signal
            // mapped to the deselect handler.
            SiteStartedSignal.RemoveListener(HandleHomeSiteStartedSignal);
            EntitySelectedSignal.RemoveListener(HandleEntitySelectedSignal);
            EntitiesSelectedSignal.RemoveListener(HandleEntitiesSelectedSignal);
            EntitiesRotatedSignal.RemoveListener(HandleEntitiesRotatedSignal);
            EntityDeselectedSignal.RemoveListener(HandleEntityDeselectedSignal);
            EntitiesDeselectedSignal.RemoveListener(HandleEntitiesDeselectedSignal);
            EntityViewRepositionedSignal.RemoveListener(HandleEntityViewRepositionedSignal);
            EntityViewsRepositionedSignal.RemoveListener(HandleEntityViewsRepositionedSignal);
            EntityRemovedSignal.RemoveListener(HandleEntityDeselectedSignal);
            EntityRepositionAppliedSignal.RemoveListener(HandleEntityRepositionAppliedSignal);
            EntityViewMovedSignal.RemoveListener(HandleEntityViewMovedSignal);
        }

        private void HandleHomeSiteStartedSignal()
        {
            // The view's RepositionCanvas uses these services, so this must run before the first
            // selection is shown.
            View.SetServices(SortingOrderService, MapService);
        }

        private void HandleEntitySelectedSignal(int entityID)
        {
            EntityMutableModel mutableModel = EntityService.GetInstance(entityID);
            if(mutableModel == null)
                return;
            // Obstacle types get no arrows or carpet.
            if (ObstacleSetModel.EntityTypes.Contains(mutableModel.Type))
            {
                return;
            }
            
            int entitySize = EntityService.GetViewSize(mutableModel.Type);
            // The carpet sprite is reloaded only when the footprint size changes. Re-selecting an
            // entity of the same size keeps the current sprite and single-carpet mode untouched.
            if (View.Size != entitySize)
            {
                CarpetConfig configs = GameConfigs.Get<CarpetConfig, int>(entitySize);
                string path = configs.Path;
                View.ChangeCarpetImage(AtlasHelper.GetSprite(path), entitySize);
            }

            if (EntityService.GetInstance(entityID) != null)
            {
                Vector2 coordinates = EntityService.GetViewCoordinates(entityID);
                // The last argument false leaves out the movement sorting offset for the carpet.
                // The arrows still get it.
                View.RepositionCanvas(coordinates, entitySize, true, false);
            }
            View.ShowMoveArrows();
            // While not purchasing, the carpet stays hidden until the entity view is actually
            // moved.
            if (PurchaseModel.Purchasing)
            {
                View.ShowCarpet();   
            }
        }

        private void HandleEntitiesSelectedSignal(List<int> entityIDs)
        {
            // Expects a non-empty list. The first entity's coordinates are the reference point for
            // every carpet offset.
            int entityID = entityIDs[0];
            Vector3 bounds = (Vector3)EntityService.GetViewCoordinates(entityID);
            for (int i = 0; i < entityIDs.Count; i++)
            {
                entityID = entityIDs[i];
                EntityMutableModel mutableModel = EntityService.GetInstance(entityID);
                if (ObstacleSetModel.EntityTypes.Contains(mutableModel.Type))
                {
                    continue;
                }
                Vector3 position = (Vector3)EntityService.GetViewCoordinates(entityID);
                int entitySize = EntityService.GetViewSize(mutableModel.Type);
                CarpetConfig configs = GameConfigs.Get<CarpetConfig, int>(entitySize);
                // Each carpet index equals the entity's position in the list, obstacles included,
                // so skipped entries leave gaps that the view fills with inactive carpets. With a
                // first entity at (3, 3) and a second at (5, 3), carpet 1 gets offset (2, 0).
                View.ChangeCarpetImage(AtlasHelper.GetSprite(configs.Path), (Vector2)(position - bounds), entitySize, i);
            }
            entityID = entityIDs[0];
            // If the first entity is an obstacle, the carpets are configured but neither placed
            // nor shown with arrows.
            if (ObstacleSetModel.EntityTypes.Contains(EntityService.GetInstance(entityID).Type))
            {
                return;
            }
            if (EntityService.GetInstance(entityID) != null)
            {
                View.RepositionCanvas(EntityService.GetViewCoordinates(entityID), EntityService.GetViewSize(entityID), true, false);
            }
            View.ShowMoveArrows();
        }
        
        /// <summary>
        /// Rotation changes only the relative offsets. Sprites and carpet count stay as set at
        /// selection, and positions come from the selected-view coordinates.
        /// </summary>
        private void HandleEntitiesRotatedSignal(List<int> entityIDs)
        {
            int entityID = entityIDs[0];
            Vector3 bounds = (Vector3)EntityService.GetSelectedViewCoordinates(entityID);
            for (int i = 0; i < entityIDs.Count; i++)
            {
                entityID = entityIDs[i];
                EntityType type = EntityService.GetType(entityID);
                
                if (ObstacleSetModel.EntityTypes.Contains(type))
                {
                    continue;
                }
                Vector3 position = (Vector3)EntityService.GetSelectedViewCoordinates(entityID);
                // The index again follows list position, so each offset lands on the carpet built
                // for the same entity at selection.
                View.UpdateCarpetImageOffset((position - bounds), i);
            }
            entityID = entityIDs[0];
            EntityType t = EntityService.GetType(entityID);
            if (ObstacleSetModel.EntityTypes.Contains(t))
            {
                return;
            }
            if (EntityService.HasInstance(entityID))
            {
                View.RepositionCanvas(EntityService.GetSelectedViewCoordinates(entityID), EntityService.GetViewSize(entityID), true, false);
            }
        }

        private void HandleEntitiesDeselectedSignal(List<int> entityIDs)
        {
            // With several entities selected, deselecting one keeps everything visible. The canvas
            // hides only once nothing remains selected.
            if (!EntityService.IsAnySelected())
            {
                View.HideCanvas();
            }
        }

        private void HandleEntityRepositionAppliedSignal(int entityID, Vector2 pos)
        {
            // During a purchase the carpet stays visible after the reposition is applied.
            if (!PurchaseModel.Purchasing)
            {
                View.HideCarpet();
            }
        }
        
        private void HandleEntityViewMovedSignal()
        {
            View.ShowCarpet();
        }

        private void HandleEntityDeselectedSignal(int entityID)
        {
            if (!EntityService.IsAnySelected())
            {
                View.HideCanvas();
            }
        }

        private void HandleEntityViewsRepositionedSignal(List<int> entityID, List<Vector2> position, bool isPlaceable)
        {
            // Only the first entity's position is forwarded. In multi mode the view places the
            // others from their stored offsets.
            HandleEntityViewRepositionedSignal(entityID[0], position[0], isPlaceable);
        }

        private void HandleEntityViewRepositionedSignal(int entityID, Vector2 position, bool isPlaceable)
        {
            EntityMutableModel model = EntitySetModel.GetEntityModelByID(entityID);
            // The footprint size comes from the view description of the entity's type, and
            // isPlaceable picks the arrow and carpet color.
            int entitySize = EntityService.GetEntityViewDescriptionByType(model.Type).Size;
            View.RepositionCanvas(position, entitySize, isPlaceable);
        }
    }
}
