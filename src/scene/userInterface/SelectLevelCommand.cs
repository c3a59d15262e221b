/*
 * Records the chosen level ID in SinglePlayerBattleSetModel, logs it, and then dispatches
 * LevelSelectedSignal with the stored value.
 */
using jalnemex.strategy.scene.singlePlayerBattleSite;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.userInterface
{
    public class SelectLevelCommand : Command
    {
        #region Injections
        [Inject]
        public SinglePlayerBattleSetModel SinglePlayerBattleSetModel { get; set; }
        [Inject]
        public int LevelID { get; set; }
        [Inject]
        public LevelSelectedSignal LevelSelectedSignal { get; set; }
        #endregion

        #region Command

        public override void Execute()
        {
            Debug.Log($"LevelSelected: {LevelID}");
            // The model is written before dispatch, so listeners reading SelectedLevelID already
            // see the new level.
            SinglePlayerBattleSetModel.SelectedLevelID = LevelID;
            LevelSelectedSignal.Dispatch(SinglePlayerBattleSetModel.SelectedLevelID);
        }
        #endregion
    }
}
