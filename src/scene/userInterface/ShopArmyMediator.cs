/*
 * Runs the army page of the shop on top of the shared entity-group mediator. It creates the entity
 * buttons and the localized header before the base registration, and routes the view's close, menu
 * and sound events.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using jalnemex.strategy.entity;
using strange.extensions.signal.impl;
using strange.extensions.mediation.api;
using strange.extensions.injector.api;
using jalnemex.strategy.localization;
using jalnemex.strategy.sound;

namespace jalnemex.strategy.scene.userInterface
{
    public class ShopArmyMediator : ShopEntityGroupMediator
    {
        [Inject]
        public ShopArmyView View { get; set; }

        [Inject]
        public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }


        [Inject]
        public ExecuteBackButtonSignal ExecuteBackButtonSignal {get; set;}

        public override void OnRegister()
        {
            CreateButtons(View);
            View.SetHeader(LocalizationModel.GetLocalizedValue("Army"));
            View.MenuButtonClicked += OnMenuButtonClicked;
            View.CloseButtonClicked += OnCloseButtonClicked;
            View.ButtonClicked += HandleSound;
            base.OnRegister();
        }

        public override void OnRemove()
        {
            View.MenuButtonClicked -= OnMenuButtonClicked;
            View.CloseButtonClicked -= OnCloseButtonClicked;
            View.ButtonClicked -= HandleSound;
            base.OnRemove();
        }

        private void OnCloseButtonClicked()
        {
            CloseView();
        }

        /// <summary>
        /// During the tutorial the menu button dispatches the back-button signal instead of hiding
        /// the page; otherwise it hides only the army page.
        /// </summary>
        private void OnMenuButtonClicked()
        {
            if(Tutorial.Active)
            {
                ExecuteBackButtonSignal.Dispatch();
            }
            else
            {
                UIController.Hide(UserInterfaceStateType.ShopArmy);
            }
            
        }

        /// <summary>
        /// Closing hides the shop menu as well as the army page, so both layers go away at once.
        /// </summary>
        protected override void CloseView()
        {
            UIController.Hide(UserInterfaceStateType.ShopMenu);
            UIController.Hide(UserInterfaceStateType.ShopArmy);
        }

        void HandleSound(UISoundType type)
        {
            PlaySoundTypeSignal.Dispatch(type);
        }
    }
}
