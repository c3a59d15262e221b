/*
 * Copies each selected entity's current view coordinates into SelectedEntityViewsCoordinates at
 * the entity's own index and marks its tiles on the map. This keeps that list aligned with
 * SelectedEntityIDs for the row rotation.
 */
using jalnemex.strategy.scene.map;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.entity
{
    public class SelectWallViewRowCommand : Command
    {
        [Inject] public MapModel      MapModel      { get; set; }
        [Inject] public EntitySetModel EntitySetModel  { get; set; }
        [Inject] public EntityService  EntityService   { get; set; }


        public override void Execute()
        {
            for (int i = 0; i < EntitySetModel.SelectedEntityIDs.Count; i++)
            {
                int entityID = EntitySetModel.SelectedEntityIDs[i];
                Vector2 viewCoordinates = EntityService.GetViewCoordinates(entityID);
                
                // Existing slots are overwritten and missing ones are appended. With 3 stored and
                // 5 IDs, slots 0–2 are replaced and 3–4 are added. Entries beyond the ID count are
                // left as they are.
                if (i < EntitySetModel.SelectedEntityViewsCoordinates.Count)
                {
                    EntitySetModel.SelectedEntityViewsCoordinates[i] = viewCoordinates;
                }
                else
                {
                    EntitySetModel.SelectedEntityViewsCoordinates.Add(viewCoordinates);    
                }
                
                MapModel.FillSelectedEntityTiles(viewCoordinates, EntityService.GetViewSize(entityID), entityID);
            }
            
        }
    }
}
