/*
 * Shows the attack range of a selected defensive building or trap and keeps it over the building
 * as it moves. Home site start gives the view the map matrix and tile size that positioning relies
 * on. Selecting an entity of a listed ranged type looks up its ranged effect, places the canvas at
 * the entity's stored coordinates and sets the max and min range. Repositioning moves the canvas,
 * and deselection or removal hides it once nothing is selected.
 */
using System.Collections.Generic;
using jalnemex.strategy.ai;
using jalnemex.strategy.core;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.projectile;
using jalnemex.strategy.scene.map;
using strange.extensions.mediation.impl;
using UnityEngine;
using jalnemex.strategy.scene.homesite;

namespace jalnemex.strategy.scene.site
{
    public class EntityRangeCanvasMediator : Mediator
    {
        [Inject]
        public EntityRangeCanvasView View { get; set; }

        [Inject]
        public MapModel Model { get; set; }

        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public EntityService EntityService { get; set; }

        [Inject]
        public HomeSiteStartedSignal HomeSiteStartedSignal { get; set; }

        [Inject]
        public EntityRemovedSignal EntityRemovedSignal { get; set; }

        [Inject]
        public EntitySelectedSignal EntitySelectedSignal { get; set; }

        [Inject]
        public EntityDeselectedSignal EntityDeselectedSignal { get; set; }

        [Inject]
        public EntityViewRepositionedSignal EntityViewRepositionedSignal { get; set; }

        [Inject]
        public GameEntityService GameEntityService { get; set; }

        public override void OnRegister()
        {
            HomeSiteStartedSignal.AddListener(HandleHomeSiteStartedSignal);
            EntitySelectedSignal.AddListener(HandleEntitySelectedSignal);
            EntityDeselectedSignal.AddListener(HandleEntityDeselectedSignal);
            EntityViewRepositionedSignal.AddListener(HandleEntityViewRepositionedSignal);
            // Removal reuses the deselect handler, so the canvas hides when no entity is left
            // selected after the removal.
            EntityRemovedSignal.AddListener(HandleEntityDeselectedSignal);
        }

        public override void OnRemove()
        {
            HomeSiteStartedSignal.RemoveListener(HandleHomeSiteStartedSignal);
            EntitySelectedSignal.RemoveListener(HandleEntitySelectedSignal);
            EntityDeselectedSignal.RemoveListener(HandleEntityDeselectedSignal);
            EntityViewRepositionedSignal.RemoveListener(HandleEntityViewRepositionedSignal);
            EntityRemovedSignal.RemoveListener(HandleEntityDeselectedSignal);
        }

        private void HandleHomeSiteStartedSignal()
        {
            View.SetMatrix(Model.Matrix);
            View.SetTileSize(Model.TileWidthWorld, Model.TileHeightWorld);
        }

        private void HandleEntitySelectedSignal(int entityID)
        {
            var entity = EntitySetModel.GetEntityModelByID(entityID);

            if (entity == null)
                return;

            // Only these types get a range canvas; selecting any other entity leaves the canvas as
            // it was.
            var rangedBuildingTypes = new List<EntityType>()
            {
                EntityType.AirDefence, EntityType.FlameThrower, EntityType.MineLauncher, EntityType.RocketLauncher,
                EntityType.SniperTower, EntityType.Turret, EntityType.TeslaTower, EntityType.OilTrap, EntityType.GraveTrap,
                EntityType.SparkCloud, EntityType.NapalmTrap, EntityType.TeslaCloud
            };

            if (rangedBuildingTypes.Contains(entity.Type))
            {
                // The ranged effect is looked up through a building game entity built from the
                // model's ID.
                var gameEntity = GameEntity.Building(entity.ID);
                var rangedEffect = GameEntityService.GetRangedEffect(gameEntity);
                var buildingSize = EntityService.GetEntityViewDescriptionByType(entity.Type).Size;
                if (EntitySetModel.GetEntityModelByID(entityID) != null)
                {
                    // Stored coordinates are used here, while the reposition handler uses the live
                    // position from the signal.
                    View.RepositionCanvas(EntitySetModel.GetEntityViewCoordinates(entityID), buildingSize, true);
                }
                View.SetRange(rangedEffect.RangeMax, rangedEffect.RangeMin);
                View.ShowCanvas();
            }
        }

        private void HandleEntityDeselectedSignal(int entityID)
        {
            // Hides only when no entity is selected any more, so deselecting one while another
            // stays selected keeps the canvas.
            if (!EntityService.IsAnySelected())
            {
                View.HideCanvas();
            }
        }

        private void HandleEntityViewRepositionedSignal(int entityID, Vector2 position, bool isPlaceable)
        {
            // No type filter runs here: the canvas is moved for any repositioned entity, but in
            // this mediator only a ranged selection calls ShowCanvas.
            var entity = EntitySetModel.GetEntityModelByID(entityID);

            int buildingSize = EntityService.GetEntityViewDescriptionByType(entity.Type).Size;
            View.RepositionCanvas(position, buildingSize, isPlaceable);
        }
    }
}
