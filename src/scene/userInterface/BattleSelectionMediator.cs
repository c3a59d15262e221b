/*
 * Mediator for the battle selection screen: it wires the view's close button to hide the
 * BattleSelection UI state and passes every UI sound type the view raises on to the sound signal.
 * Listeners added in OnRegister are removed in OnRemove before the base cleanup runs.
 */
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
    public class BattleSelectionMediator : UIMediator
    {
        #region service dependancies

        [Inject]
        public BattleSelectionView View { get; set; }

        [Inject]
        public jalnemex.strategy.sound.PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }

        [Inject]
        public UIControllerNew UIController { get; set; }

        [Inject]
        public jalnemex.strategy.missions.Tutorial Tutorial {get;set;}

        #endregion
       
        #region Register

        public override void OnRegister()
        {
            // The same method reference is removed in OnRemove; a lambda here could not be
            // detached that way.
            View.CloseButton.onClick.AddListener(HandleCloseButtonClicked);
            View.ButtonClicked += HandleSound;
            base.OnRegister();
        }
        
        public override void OnRemove()
        {
            View.CloseButton.onClick.RemoveListener(HandleCloseButtonClicked);
            View.ButtonClicked -= HandleSound;
            RemoveHints ();
            base.OnRemove();
        }
        
        #endregion

        #region callbacks

        private void HandleCloseButtonClicked()
        {
            UIController.Hide(UserInterfaceStateType.BattleSelection);
        }

        /// <summary>
        /// The sound type comes from the view's ButtonClicked event and is forwarded unchanged.
        /// </summary>
        private void HandleSound(jalnemex.strategy.sound.UISoundType type)
        {
            this.PlaySoundTypeSignal.Dispatch(type);
        }

        #endregion
    }
}
