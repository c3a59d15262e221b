/*
 * Clears the pending buffers of the entity model and then the storage model in a single command.
 * It also declares a parameterless signal of matching name that carries no data.
 */
using jalnemex.strategy.entity.storage;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.entity
{
    public class DiscardEntityModelBuffersCommand : Command
    {
        [Inject] public EntitySetModel EntitySetModel { get; set; }
        [Inject] public StorageSetModel StorageSetModel { get; set; }

        public override void Execute()
        {
            this.EntitySetModel.DiscardBuffer();
            this.StorageSetModel.DiscardBuffer();
        }
    }
    public class DiscardEntityModelBuffersSignal : Signal
    {
        
    }
}
