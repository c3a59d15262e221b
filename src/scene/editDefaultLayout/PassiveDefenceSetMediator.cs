/*
 * Passes every entity-view removal to the passive defence set view so it drops the matching view,
 * listening only between OnRegister and OnRemove.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.homesite;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.editDefaultLayout
{
    public class PassiveDefenceSetMediator : Mediator
    {
        [Inject] public PassiveDefenceSetView View { get; set; }
        [Inject] public EntityViewRemovedSignal EntityViewRemovedSignal {get; set;}

        public override void OnRegister()
        {
            EntityViewRemovedSignal.AddListener(HandleEntityRemovedSignal);
        }

        public override void OnRemove()
        {
            EntityViewRemovedSignal.RemoveListener(HandleEntityRemovedSignal);
        }

        private void HandleEntityRemovedSignal(int entityID)
        {
            View.RemovePassiveDefenceView(entityID);
        }
    }
}
