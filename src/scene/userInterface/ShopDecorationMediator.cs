/*
 * Mediator for the decoration shop. It creates the view's entity buttons from an empty list, so
 * the view starts with no entity buttons. An entity click hides this screen and then dispatches
 * BeginEntityPurchaseSignal with the entity type. The menu button returns to the shop menu, and
 * the close button hides only this screen.
 */
using jalnemex.strategy.entity;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.userInterface {

	public class ShopDecorationMediator : Mediator {

        [Inject]
        public ShopDecorationView view { get; set; }
        [Inject]
        public BeginEntityPurchaseSignal beginEntityPurchaseSignal { get; set; }
        [Inject]
        public UIControllerNew UIController { get; set; }

        public override void OnRegister() {
            this.view.CreateButtons(new System.Collections.Generic.List<EntityType>());

           
            this.view.EntityButtonClicked += this.OnEntityButtonClicked;
			this.view.MenuButtonClicked += this.OnMenuButtonClicked;
            this.view.CloseButtonClicked += this.OnCloseButtonClicked;
        }


        public override void OnRemove() {
            this.view.EntityButtonClicked -= this.OnEntityButtonClicked;
			this.view.MenuButtonClicked -= this.OnMenuButtonClicked;
			this.view.CloseButtonClicked -= this.OnCloseButtonClicked;
		}


        private void OnEntityButtonClicked(EntityType entityType) {

			// The screen is hidden before the purchase signal is dispatched, so the purchase flow
			// starts with the decoration shop already hidden.
			UIController.Hide(UserInterfaceStateType.ShopDecoration);
            this.beginEntityPurchaseSignal.Dispatch(entityType);
        }


        private void OnCloseButtonClicked() {

			UIController.Hide(UserInterfaceStateType.ShopDecoration);
        }


		private void OnMenuButtonClicked() {

            // The shop menu is shown first and this screen is hidden second.
            this.UIController.Show(UserInterfaceStateType.ShopMenu);
            this.UIController.Hide(UserInterfaceStateType.ShopDecoration);
        }

	}

}
