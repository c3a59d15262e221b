/*
 * Mediator paired with ArmyEntityDescriptionPanelView through injection; its register and remove
 * overrides run no steps of their own.
 */
using jalnemex.strategy.army;
using jalnemex.strategy.entity;

namespace jalnemex.strategy.scene.userInterface
{
    public class ArmyEntityDescriptionPanelMediator : strange.extensions.mediation.impl.Mediator
    {
        [Inject] public ArmyEntityDescriptionPanelView view { get; set; }

        public override void OnRegister()
        {
        }

        public override void OnRemove()
        {
        }
    }
}
