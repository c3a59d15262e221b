/*
 * Reacts to an attack request by dispatching LoadBattleSiteSignal; it carries no data and does
 * nothing else.
 */
using jalnemex.strategy.scene.battlesite;
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.userInterface
{
    public class PlayerAttackCommand : Command
    {
        #region Injections
        [Inject]
        public LoadBattleSiteSignal LoadBattleSiteSignal { get; set; }
        #endregion

        #region Command

        public override void Execute()
        {
            LoadBattleSiteSignal.Dispatch();
        }

        #endregion
    }
}
