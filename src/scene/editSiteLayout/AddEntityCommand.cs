/*
 * Starts purchasing an entity of the injected type. Any purchase already in progress is cancelled
 * first, then the purchasing flag is set and the type is dispatched on the entity-layer
 * AddEntitySignal.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.homesite;
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.editSiteLayout
{
    public class AddEntityCommand : Command
    {
        [Inject] public EntityType EntityType {get; set;}
        [Inject] public PurchaseModel PurchaseModel {get; set;}
        /// <summary>
        /// The namespace is spelled out because this file declares its own AddEntitySignal, a
        /// separate type with the same payload.
        /// </summary>
        [Inject] public jalnemex.strategy.entity.AddEntitySignal AddEntitySignal {get; set;}
        [Inject] public CancelEntityPurchaseSignal CancelEntityPurchaseSignal {get; set;}

        public override void Execute()
        {
            if(PurchaseModel.Purchasing)
            {
                CancelEntityPurchaseSignal.Dispatch();
            }

            PurchaseModel.Purchasing = true;

            AddEntitySignal.Dispatch(EntityType);
        }
    }
    
    public class AddEntitySignal : strange.extensions.signal.impl.Signal<EntityType>{}
}
