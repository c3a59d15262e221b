/*
 * Binds the battle loading view and adds no behaviour of its own.
 */
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
    public class BattleLoadingMediator : Mediator
    {
        [Inject] public BattleLoadingView View { get; set; }
    }
}
