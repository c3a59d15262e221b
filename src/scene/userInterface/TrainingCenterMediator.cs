/*
 * Runs the training center window: it switches between the train and army tabs, forwards sound
 * clicks and closes the window from either the close or the background button. Registration ends
 * by selecting the train tab, so the window opens on it.
 */
using jalnemex.strategy.services;
using jalnemex.strategy.sound;
using UnityEngine.Events;

namespace jalnemex.strategy.scene.userInterface {
    public class TrainingCenterMediator : UIMediator {

        #region Injections

        [Inject] public TrainingCenterView View { get; set; }

        [Inject] public UIControllerNew UIController { get; set; }
        [Inject] public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }

        [Inject] public Selection Selection { get; set; }

        [Inject] public UnitService UnitService { get; set; }

        #endregion Injections

        #region Methods

        public override void OnRegister() {
            base.OnRegister();

            View.CloseButton.onClick.AddListener(HandleCloseButton);
            View.BackgroundButton.onClick.AddListener(HandleCloseButton);

            View.TrainButtonClicked += HandleTrainTab;
            View.ArmyButtonClicked += HandleArmyTab;
            View.ButtonClicked += HandleSound;

            HandleTrainTab();
        }

        public override void OnRemove() {
            base.OnRemove();

            View.CloseButton.onClick.RemoveListener(HandleCloseButton);
            View.BackgroundButton.onClick.RemoveListener(HandleCloseButton);

            View.TrainButtonClicked -= HandleTrainTab;
            View.ArmyButtonClicked -= HandleArmyTab;
            View.ButtonClicked -= HandleSound;
        }

        private void HandleCloseButton() {
            UIController.Hide(UserInterfaceStateType.TrainingCenter);
            // Closing leads on to battle selection only when the mission selection flag was set
            // and trained units take at least 5 housing space. The flag is cleared either way, so
            // it acts for one close only.
            if (Selection.OpenMissionSelection && UnitService.GetBattleUnitTakenHousingSpace() >= 5) {
                UIController.Show(UserInterfaceStateType.BattleSelection);
            }
            Selection.OpenMissionSelection = false;
        }

        private void HandleTrainTab() {
            View.SetTabButtonState(TrainingCenterView.TrainingCenterTabType.TrainTroops);
        }

        private void HandleArmyTab() {
            View.SetTabButtonState(TrainingCenterView.TrainingCenterTabType.Army);
        }

        private void HandleSound(UISoundType type) {
            PlaySoundTypeSignal.Dispatch(type);
        }

        #endregion Methods
    }
}
