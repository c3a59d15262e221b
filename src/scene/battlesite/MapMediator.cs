/*
 * Feeds map data and entity-border state into the map view. Border fade and stay durations are set
 * on register. When the map is initialized, the view receives the tile matrix, map and tile sizes,
 * offsets and background images, with Initialize called last. Tile selection follows the tile
 * touch-ended signal, and the border shape is rebuilt from the border model when it changes. The
 * border is shown on the first unit spawn and on every deployment into a restricted area.
 */
using jalnemex.strategy.scene.map;
using strange.extensions.mediation.impl;
using jalnemex.strategy.army;
using jalnemex.strategy.army.controller;

namespace jalnemex.strategy.scene.battlesite
{
    public class MapMediator : Mediator
    {
        [Inject]
        public MapView View { get; set; }	
        [Inject]
        public MapModel MapModel { get; set; }
        [Inject]
        public EntityBorderModel EntityBorderModel { get; set; }
        [Inject]
        public MapInitializedSignal MapInitializedSignal { get; set; }
        [Inject]
        public MapTileTouchEndedSignal MapTileSelectedSignal { get; set; }
        [Inject]
        public EntityBorderChangedSignal EntityBorderChangedSignal { get; set; }
        [Inject]
        public UnitSpawnedSignal UnitSpawnedSignal { get; set; }
        [Inject]
        public TroopDeployedInRestrictedAreaSignal TroopDeployedInRestrictedAreaSignal { get; set; }

        public override void OnRegister()
        {
            View.SetBorderDurations(EntityBorderModel.FadeInDuration,
                EntityBorderModel.FadeOutDuration,
                EntityBorderModel.StayDurationInBattlesite);
            MapInitializedSignal.AddListener(HandleMapInitializedSignal);
            MapTileSelectedSignal.AddListener(HandleMapTileSelectedSignal);
            EntityBorderChangedSignal.AddListener(HandleEntityBorderChangedSignal);
            TroopDeployedInRestrictedAreaSignal.AddListener(HandleTroopDeployedInRestrictedAreaSignal);
            // AddOnce: only the first spawned unit shows the border; later spawns do not.
            UnitSpawnedSignal.AddOnce(HandleUnitSpawnedSignal);
        }

        public override void OnRemove()
        {
            MapInitializedSignal.RemoveListener(HandleMapInitializedSignal);
            MapTileSelectedSignal.RemoveListener(HandleMapTileSelectedSignal);
            EntityBorderChangedSignal.RemoveListener(HandleEntityBorderChangedSignal);
            TroopDeployedInRestrictedAreaSignal.RemoveListener(HandleTroopDeployedInRestrictedAreaSignal);
            UnitSpawnedSignal.RemoveListener(HandleUnitSpawnedSignal);
        }

        private void HandleMapInitializedSignal()
        {
            View.SetMatrix(MapModel.Matrix);
            View.SetMapSize(MapModel.ColumnCount, MapModel.RowCount);
            View.SetTileSize(MapModel.TileWidthWorld, MapModel.TileHeightWorld);
            View.SetMovementOrderOffset(MapModel.MovementOrderOffset);
            View.SetEntityPivotCoordinateOffset(MapModel.EntityPivotCoordinateOffset);
            // Called after the setters, so the view already has the matrix, sizes and offsets when
            // it builds the map.
            View.Initialize(MapModel.BackgroundModel.ImagePaths);
        }

        private void HandleMapTileSelectedSignal(UnityEngine.Vector2 tileCoordinates)
        {
            View.SelectTile(tileCoordinates);
        }

        private void HandleEntityBorderChangedSignal()
        {
            // Rebuilds the border from the model's current mask and descriptions; the signal
            // itself carries no data.
            View.CreateBorder(EntityBorderModel.Mask, EntityBorderModel.Descriptions);
        }

        private void HandleUnitSpawnedSignal(int id)
        {
            View.DisplayBorder(true);
        }

        private void HandleTroopDeployedInRestrictedAreaSignal()
        {
            View.DisplayBorder(true);
        }
    }
}
