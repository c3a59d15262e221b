/*
 * Command whose one step is telling the entity set model to discard its buffer; the model decides
 * what the buffer holds.
 */
using jalnemex.core.collections;
using strange.extensions.command.impl;
using UnityEngine;
using jalnemex.core.persistance;
using jalnemex.strategy.entity;

namespace jalnemex.strategy.scene.editSiteLayout
{
    public class DiscardEntityModelBuffersCommand : Command
    {
        #region Dependency
        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        #endregion
        #region Methods

        public override void Execute()
        {
            EntitySetModel.DiscardBuffer();
        }
       
        #endregion
    }
}
