/*
 * Flushes buffered model changes for one entity type. The entity set model is always sent through
 * FlushModelBufferSignal. The storage set model is sent as well only when its EntityTypes contains
 * the injected EntityType.
 */
using System;
using UnityEngine;
using strange.extensions.command.impl;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.storage;

namespace jalnemex.strategy.scene.site
{

    #region FlushEntityTypeModelBufferCommand
    public class FlushEntityTypeModelBufferCommand : Command
    {
        #region Dependencies
        [Inject] public EntitySetModel EntitySetModel { get; set; }
        [Inject] public StorageSetModel StorageSetModel { get; set; }
        [Inject] public FlushModelBufferSignal FlushModelBufferSignal { get; set; }
        [Inject] public EntityType EntityType { get; set; }
        #endregion

        #region Command implementation

        public FlushEntityTypeModelBufferCommand()
        {
        }
    
        public override void Execute ()
        {
            FlushModelBufferSignal.Dispatch(EntitySetModel);
            
            // For example, a type missing from the storage set leaves that model's buffer
            // unflushed.
            if (StorageSetModel.EntityTypes.Contains(EntityType))
            {
                FlushModelBufferSignal.Dispatch(StorageSetModel);
            }
        }
        #endregion
    }
    #endregion
}
