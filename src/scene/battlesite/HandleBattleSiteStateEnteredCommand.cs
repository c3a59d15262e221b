using jalnemex.strategy.scene.userInterface;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.battlesite
{
    /// <summary>
    /// Switches the UI to the battle-end screen when that state is entered; other states are
    /// ignored.
    /// </summary>
    public class HandleBattleSiteStateEnteredCommand : Command
    {
        [Inject]
        public BattleSiteStateType BattleSiteStateType { get; set; }

        [Inject]
        public UIControllerNew UIController { get; set; }

        public override void Execute()
        {
            if (BattleSiteStateType == BattleSiteStateType.BattleEnd)
            {
                Debug.Log("END BATTLE");
                UIController.Switch(UserInterfaceStateType.BattleEnd);
            }
        }
    }
}
