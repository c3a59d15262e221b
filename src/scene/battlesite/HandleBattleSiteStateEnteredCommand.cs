using jalnemex.strategy.battleLog.controller;
using jalnemex.strategy.http;
using jalnemex.strategy.scene.userInterface;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.battlesite
{
    /// <summary>
    /// Switches the UI to the battle-end screen when that state is entered, logs the attack, saves
    /// the data and, after a multiplayer battle, queues its result for the server; other states are ignored.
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

        [Inject]
        public jalnemex.strategy.services.FakeData FakeData { get; set; }

        public override void Execute()
        {
            if (BattleSiteStateType == BattleSiteStateType.BattleEnd)
            {
                Debug.Log("END BATTLE");
                UIController.Switch(UserInterfaceStateType.BattleEnd);
                CreateAttackLogSignal.Dispatch();
                // The troops deployed are saved as attacking, so the home site's load drops them.
                FakeData.SaveData();
                if (BattleModel.IsMultiplayerBattle)
                    HttpService.Request("battle_result");
            }
        }
    }
}
