/*
 * Mediator for the resource shop, built on ShopEntityGroupMediator. It creates the view's buttons,
 * sets the localized "Resources" header, and forwards button sounds to PlaySoundTypeSignal. While
 * the tutorial is active, the menu button dispatches the back-button signal. Otherwise it hides
 * only this screen, while closing through CloseView hides both the shop menu and this screen.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.sound;
using jalnemex.strategy.missions;
using UnityEngine;

namespace jalnemex.strategy.scene.userInterface {

	public class ShopResourceMediator : ShopEntityGroupMediator {

        [Inject]
        public ShopResourceView View { get; set; }
        [Inject]
        public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }
        [Inject]
        public ExecuteBackButtonSignal ExecuteBackButtonSignal{get;set;}

        public override void OnRegister() {
            CreateButtons(this.View);

            this.View.SetHeader(this.LocalizationModel.GetLocalizedValue("Resources"));

            this.View.MenuButtonClicked += this.OnMenuButtonClicked;
			this.View.CloseButtonClicked += this.OnCloseButtonClicked;
            this.View.ButtonClicked += HandleSound;
            // The base registration runs after the buttons and the local handlers are set up.
            base.OnRegister();
		}


		public override void OnRemove() {
			this.View.MenuButtonClicked -= this.OnMenuButtonClicked;
			this.View.CloseButtonClicked -= this.OnCloseButtonClicked;
            this.View.ButtonClicked -= HandleSound;
            base.OnRemove();
		}


		private void OnCloseButtonClicked() {
            this.CloseView();
        }

		private void OnMenuButtonClicked() {
                
            if(Tutorial.Active){
                ExecuteBackButtonSignal.Dispatch();
                
            } else {
                UIController.Hide(UserInterfaceStateType.ShopResource);
            }
		}

        /// <summary>
        /// Overrides the base close so that it also hides the shop menu.
        /// </summary>
        protected override void CloseView() {
			this.UIController.Hide(UserInterfaceStateType.ShopMenu);
			this.UIController.Hide(UserInterfaceStateType.ShopResource);
		}

        private void HandleSound(UISoundType type) {
            this.PlaySoundTypeSignal.Dispatch(type);
        }
    }
}
