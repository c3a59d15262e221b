/*
 * Rebuilds EntityStealthSetModel. The visibility map is cleared, and each entity whose type
 * EntityStealthService reports as stealth is added. EntityStealthSetModelGeneratedSignal is
 * dispatched after the loop.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.stealth;
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.battlesite
{
    public class GenerateEntityStealthSetModelCommand : Command
    {
        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public EntityStealthSetModel EntityStealthSetModel { get; set; }

        [Inject]
        public EntityStealthService EntityStealthService { get; set; }

        [Inject]
        public EntityStealthSetModelGeneratedSignal EntityStealthSetModelGeneratedSignal { get; set; }

        public override void Execute()
        {
            EntityStealthSetModel.InstanceVisibility.Clear();

            EntityMutableModel entity;
            foreach (var pair in EntitySetModel.EntityInstances)
            {
                entity = pair.Value;

                if (!EntityStealthService.IsStealthType(entity.Type))
                    continue;

                // Each stealth entity starts as not visible (false); entities of other types are
                // never added to the map.
                EntityStealthSetModel.InstanceVisibility.Add(entity.ID, false);
            }

            EntityStealthSetModelGeneratedSignal.Dispatch();
        }
    }
}
