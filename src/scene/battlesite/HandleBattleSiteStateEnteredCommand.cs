using jalnemex.strategy.battleLog.controller;
using jalnemex.strategy.http;
using jalnemex.strategy.scene.userInterface;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.battlesite
{
    /// <summary>
    /// Switches the UI to the battle-end screen when that state is entered, logs the attack and,
    /// after a multiplayer battle, queues its result for the server; other states are ignored.
    /// </summary>
    public class HandleBattleSiteStateEnteredCommand : Command
    {
        [Inject]
        public BattleSiteStateType BattleSiteStateType { get; set; }

        [Inject]
        public UIControllerNew UIController { get; set; }

        [Inject]
        public BattleModel BattleModel { get; set; }

        [Inject]
        public CreateAttackLogSignal CreateAttackLogSignal { get; set; }

        [Inject]
        public HttpService HttpService { get; set; }

        public override void Execute()
        {
            if (BattleSiteStateType == BattleSiteStateType.BattleEnd)
            {
                Debug.Log("END BATTLE");
                UIController.Switch(UserInterfaceStateType.BattleEnd);
                CreateAttackLogSignal.Dispatch();
                if (BattleModel.IsMultiplayerBattle)
                    HttpService.Request("battle_result");
            }
        }
    }
}
