/*
 * Drags a multi-selection as a group. The world position becomes tile coordinates as in the
 * single-entity drag. Each selected entity goes to that tile minus TouchedEntityTileOffset plus
 * its old offset from the first selected entity, so the group keeps its layout. Old highlights are
 * cleared once, each footprint is refilled, and one signal carries the ID and coordinate lists
 * with their combined placeability. Unlike the single drag, it sets EntityIsBeingMoved without
 * dispatching a moved signal.
 */
using System.Collections.Generic;
using strange.extensions.command.impl;

using UnityEngine;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.sound;


namespace jalnemex.strategy.entity
{
    public class RepositionSelectedEntityViewsCommand : Command
    {
        #region Injects
        [Inject]
        public MapModel MapModel { get; set; }

        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public EntityService EntityService { get; set; }

        [Inject]
        public Vector3 WorldPosition { get; set; }

        [Inject]
        public EntityViewsRepositionedSignal EntityViewsRepositionedSignal { get; set; }

        [Inject]
        public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }
        #endregion Injects


        public override void Execute()
        {
            // Only when several entities are selected
            if (EntityService.IsMultiSelected())
            {
                // The entities are being moved.
                if (!EntitySetModel.EntityIsBeingMoved)
                {
                    EntitySetModel.EntityIsBeingMoved = true;
                }

                // Position
                var point = WorldPosition;
                point.z = point.y * MapModel.SinNegativeAlpha;
                point = MapModel.Matrix.inverse.MultiplyPoint(point);

                var entityCoordinates = new Vector2(
                    Mathf.Floor(point.x / MapModel.TileWidthWorld),
                    -(Mathf.Floor(point.y / MapModel.TileHeightWorld) + 1)
                );

                // Entity first selected coordinates
                int entityID;
                // The first entity's old coordinates are read before the loop, because iteration 0
                // overwrites them while later entities still need them as their reference.
                var firstSelectedID = EntitySetModel.SelectedEntityIDs[0];
                var firstSelectedCoordinates = EntityService.GetSelectedViewCoordinates(firstSelectedID);

                // Entity selected tile reset
                MapModel.ClearSelectedEntityTiles();

                // === Entities ===
                int entitySize;
                Vector2 coordinates;
                // For example, with the first entity at (2, 2), a second at (5, 3) and the touched
                // tile minus offset at (10, 10), the first moves to (10, 10) and the second to
                // (13, 11).
                for (int i = 0; i < EntitySetModel.SelectedEntityIDs.Count; i++)
                {
                    entityID = EntitySetModel.SelectedEntityIDs[i];
                    entitySize = EntityService.GetViewSize(entityID);

                    // With distinct IDs this index equals i, and each entity's old coordinates are
                    // read before its slot is overwritten.
                    var index = EntitySetModel.SelectedEntityIDs.IndexOf(entityID);
                    coordinates = EntityService.GetSelectedViewCoordinates(entityID);

                    EntitySetModel.SelectedEntityViewsCoordinates[index] = entityCoordinates - MapModel.TouchedEntityTileOffset + (coordinates - firstSelectedCoordinates);

                    MapModel.FillSelectedEntityTiles(EntitySetModel.SelectedEntityViewsCoordinates[index], entitySize, entityID);
                }

                // Tile color update
                List<int> placeableList = EntityService.GetViewSizes(EntitySetModel.SelectedEntityIDs);
                // The sizes list is index-aligned with the selection and serves as the sizes
                // argument of AreEntitiesPlaceable.
                EntityViewsRepositionedSignal.Dispatch(
                    EntitySetModel.SelectedEntityIDs,
                    EntitySetModel.SelectedEntityViewsCoordinates,
                    MapModel.AreEntitiesPlaceable(EntitySetModel.SelectedEntityIDs, EntitySetModel.SelectedEntityViewsCoordinates, placeableList)
                );

                // Plays on every multi-selection call, whether or not any tile changed.
                PlaySoundTypeSignal.Dispatch(UISoundType.EntityReposition);
            }
        }
    }
}
