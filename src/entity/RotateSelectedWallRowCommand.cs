/*
 * Rotates the multi-selected entities a quarter turn around the first selected entity and stores
 * their new view positions in EntitySetModel. It redraws the map's selected tiles and then
 * announces the rotation, the new positions with their placeability, a sound, and an apply step.
 * SelectedEntityViewsCoordinates must line up index for index with SelectedEntityIDs, as
 * SelectWallViewRowCommand leaves them.
 */
using jalnemex.strategy.core;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.sound;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.entity
{
    public class RotateSelectedWallRowCommand : Command
    {
        [Inject] public MapModel                               MapModel                               { get; set; }
        [Inject] public EntitySetModel                         EntitySetModel                         { get; set; }
        [Inject] public EntityService                          EntityService                          { get; set; }
        [Inject] public EntityViewsRepositionedSignal          EntityViewsRepositionedSignal          { get; set; }
        [Inject] public ApplySelectedEntityViewsRepositionSignal ApplySelectedEntityViewsRepositionSignal { get; set; }
        [Inject] public EntitiesRotatedSignal EntitiesRotatedSignal { get; set; }
        [Inject] public PlaySoundTypeSignal   PlaySoundTypeSignal   { get; set; }

        public override void Execute()
        {
            if (EntityService.IsMultiSelected())
            {
                // Index 0 is the pivot; its coordinates are never changed.
                Vector2 pivotViewCoordinates = EntitySetModel.SelectedEntityViewsCoordinates[0];
                Vector2 newViewCoordinates = Vector2.zero;

                // The row's tiles are marked again from the pivot's, as the row's drag does.
                MapModel.ClearSelectedEntityTiles();
                MapModel.FillSelectedEntityTiles(pivotViewCoordinates, EntityService.GetViewSize(EntitySetModel.SelectedEntityIDs[0]), EntitySetModel.SelectedEntityIDs[0]);

                for (int i = 1; i < EntitySetModel.SelectedEntityIDs.Count; i++)
                {
                    int entityID = EntitySetModel.SelectedEntityIDs[i];
                    Vector2 oldViewCoordinates = EntitySetModel.SelectedEntityViewsCoordinates[i];
                    Vector2 oldOffsetToPivot = oldViewCoordinates - pivotViewCoordinates;

                    // The offset (dx, dy) becomes (-dy, dx). With pivot (5,5), an entity at (7,5)
                    // has offset (2,0) and moves to (5,7); a second rotation moves it to (3,5);
                    // four rotations bring it back to (7,5).
                    newViewCoordinates.x = pivotViewCoordinates.x - oldOffsetToPivot.y;
                    newViewCoordinates.y = pivotViewCoordinates.y + oldOffsetToPivot.x;
                    EntitySetModel.SelectedEntityViewsCoordinates[i] = newViewCoordinates;

                    int viewSize = EntityService.GetViewSize(entityID);

                    MapModel.FillSelectedEntityTiles(EntitySetModel.SelectedEntityViewsCoordinates[i], viewSize, entityID);
                }

                // Sizes come back in the same order as the IDs, so they pair with the coordinates
                // in the placeability check.
                var viewSizes = EntityService.GetViewSizes(EntitySetModel.SelectedEntityIDs);

                EntitiesRotatedSignal.Dispatch(EntityService.GetSelectedEntityIDs());
                // Placeability is checked against the coordinates just rotated, not the old ones.
                EntityViewsRepositionedSignal.Dispatch(EntitySetModel.SelectedEntityIDs, EntitySetModel.SelectedEntityViewsCoordinates, MapModel.AreEntitiesPlaceable(EntitySetModel.SelectedEntityIDs, EntitySetModel.SelectedEntityViewsCoordinates, viewSizes));
                PlaySoundTypeSignal.Dispatch(UISoundType.EntityReposition);
                ApplySelectedEntityViewsRepositionSignal.Dispatch();
            }
        }
    }
}
