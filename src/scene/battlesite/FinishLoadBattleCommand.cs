/*
 * Finishes loading a battle. The building views are stopped and then started again, and only after
 * that restart is BattleLoadedSignal dispatched.
 */
using jalnemex.strategy.buildings;
using jalnemex.strategy.scene.camera;
using jalnemex.strategy.services;
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.battlesite
{
    public class FinishLoadBattleCommand : Command
    {
        [Inject]
        public BattleLoadedSignal BattleLoadedSignal { get; set; }


        [Inject]
        public BuildingViewController BuildingViewController { get; set; }

        [Inject]
        public MapWeightController MapWeightController { get; set; }

        public override void Execute()
        {

            BuildingViewController.StopBuildingViews();
            BuildingViewController.StartBuildingViews();
            // Dispatched last, so anything bound to BattleLoadedSignal runs after the building
            // views have been started again.
            BattleLoadedSignal.Dispatch();
        }
    }
}
