/*
 * Makes every revealable entity in the stealth visibility map visible and sends
 * EntityVisibilityChangedSignal for each one. It then sets AllRevealableVisible, so later runs do
 * nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity.stealth
{
    public class ShowHiddenRevealableBuildingsCommand : Command
    {
        [Inject]
        public EntityStealthService EntityStealthService { get; set; }

        [Inject]
        public EntityStealthSetModel EntityStealthSetModel { get; set; }

        [Inject]
        public EntityVisibilityChangedSignal EntityVisibilityChangedSignal { get; set; }

        public override void Execute()
        {
            if (EntityStealthSetModel.AllRevealableVisible == false)
            {
                // A copied ID list, so writing into InstanceVisibility inside the loop is allowed.
                List<int> entityIDs = EntityStealthService.GetInstanceIDs();
                for (int i = 0; i < entityIDs.Count; i++)
                {
                    int entityID = entityIDs[i];
                    if (EntityStealthService.IsRevealable(entityID))
                    {
                        // Sets and signals even entities that were already visible.
                        EntityStealthSetModel.InstanceVisibility[entityID] = true;
                        EntityVisibilityChangedSignal.Dispatch(entityID, true);
                    }
                }
                // Set after the loop so the bulk reveal runs only once.
                EntityStealthSetModel.AllRevealableVisible = true;
            }
        }
    }
}
