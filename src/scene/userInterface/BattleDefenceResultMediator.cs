/*
 * Receives BattleDefenceResultView by injection, but its register and remove hooks do nothing.
 */
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
    public class BattleDefenceResultMediator : Mediator
    {
        [Inject]
        public BattleDefenceResultView view { get; set; }


        public override void OnRegister()
        {

        }

        public override void OnRemove()
        {

        }
    }
}
