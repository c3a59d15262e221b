/*
 * For a non-negative entity ID, takes the longer straight wall line through that wall. If the line
 * holds more than one wall, it becomes the selection and two signals follow: entities selected,
 * then wall row selected. A lone wall leaves the selection unchanged.
 */
using System.Collections.Generic;
using jalnemex.core.collections;
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity.wall
{
    public class SelectWallRowCommand : Command
    {
        [Inject] public EntitySetModel EntitySetModel    { get; set; }
        [Inject] public int            EntityID          { get; set; }
        [Inject] public EntitiesSelectedSignal EntitiesSelectedSignal { get; set; }
        [Inject] public WallRowSelectedSignal  WallRowSelectedSignal  { get; set; }

        [Inject] public WallService WallService { get; set; }

        public override void Execute()
        {
            if (EntityID > -1)
            {
                List<int> buffer = new List<int>();

                // The buffer starts empty, because GetLongestWallRow appends to it without
                // clearing it.
                if (WallService.GetLongestWallRow(EntityID, buffer))
                {
                    // The list itself becomes the selection; it is not copied.
                    EntitySetModel.SelectedEntityIDs = buffer;
                    EntitiesSelectedSignal.Dispatch(buffer);
                    WallRowSelectedSignal.Dispatch();
                }
            }
        }
    }
}
