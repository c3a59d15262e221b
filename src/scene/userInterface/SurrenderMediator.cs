/*
 * Mediator for the battle surrender dialog. At registration it hooks the view's confirm, close and
 * button-sound events and picks the title and description by EarnedStars. With any stars earned
 * the dialog reads as ending the battle; with none it reads as surrendering. Confirm dispatches
 * EndBattleSignal, close hides the dialog, and each button sound type is forwarded to
 * PlaySoundTypeSignal.
 */
using jalnemex.strategy.scene.battlesite;
using jalnemex.strategy.localization;
using jalnemex.strategy.sound;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
    public class SurrenderMediator : Mediator
    {
        [Inject]
        public SurrenderView View { get; set; }
        
        [Inject]
        public LocalizationModel LocalizationModel { get; set; }

        [Inject]
        public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }
        
        [Inject]
        public BattleModel BattleModel { get; set; }
        
        [Inject]
        public EndBattleSignal EndBattleSignal { get; set; }
        
        [Inject]
        public UIControllerNew UIController { get; set; }

        public override void OnRegister()
        {
            View.ConfirmButtonClicked += HandleConfirmButtonClicked;
            View.CloseButtonClicked += HandleCloseButtonClicked;
            View.ButtonClicked += HandleSound;

            // For example, EarnedStars 2 selects both EndBattle texts, while 0 or a negative value
            // selects both Surrender texts.
            int earnedStars = BattleModel.EarnedStars;

            View.SetTitle(earnedStars > 0 ? LocalizationModel.GetLocalizedValue(LocalizationTermType.EndBattleConfirmTitle) : LocalizationModel.GetLocalizedValue(LocalizationTermType.SurrenderConfirmTitle));
            View.SetDescription(earnedStars > 0 ? LocalizationModel.GetLocalizedValue(LocalizationTermType.EndBattleDescription) : LocalizationModel.GetLocalizedValue(LocalizationTermType.SurrenderDescription));
        }

        public override void OnRemove()
        {
            View.ConfirmButtonClicked -= HandleConfirmButtonClicked;
            View.CloseButtonClicked -= HandleCloseButtonClicked;
            View.ButtonClicked -= HandleSound;
        }
        
        /// <summary>
        /// Confirm does not hide the dialog itself; it only dispatches EndBattleSignal.
        /// </summary>
        private void HandleConfirmButtonClicked()
        {
            EndBattleSignal.Dispatch();
        }
        
        private void HandleCloseButtonClicked()
        {
            UIController.Hide(UserInterfaceStateType.Surrender);
        }
        
        private void HandleSound(UISoundType type)
        {
            PlaySoundTypeSignal.Dispatch(type);
        }
    }
}
