/*
 * Connects the shield info panel to the shield models. On registration it fills the type buttons
 * from every loaded shield description, then shows the current shield, and it redraws that summary
 * whenever a shield enters a state or is removed. Type buttons select a type to describe, next and
 * previous step through the types by numeric value, and remove dispatches a request to drop the
 * active shield. While the shield is active, the view ticks each second and the remaining-time
 * text is refreshed.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.mediation.api;
using strange.extensions.injector.api;
using jalnemex.strategy.shield;
using jalnemex.strategy.localization;
using jalnemex.strategy.sound;

namespace jalnemex.strategy.scene.userInterface
{
    public class ShieldInfoMediator : Mediator
    {
        [Inject]
        public ShieldInfoView View { get; set; }

        [Inject]
        public ShieldSetModel ShieldSetModel { get; set; }

        [Inject]
        public ShieldInfoSetModel ShieldInfoSetModel { get; set; }

        [Inject]
        public UIControllerNew UIController { get; set; }

        [Inject]
        public ShieldEnteredStateSignal ShieldEnteredStateSignal { get; set; }

        [Inject]
        public RemoveActiveShieldSignal RemoveActiveShieldSignal { get; set; }

        [Inject]
        public ShieldRemovedSignal ShieldRemovedSignal { get; set; }

        [Inject]
        public TimeViewExtension TimeViewExtension { get; set; }

        [Inject]
        public LocalizationModel LocalizationModel { get; set; }

        [Inject]
        public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }


        public override void OnRegister()
        {
            View.RemoveButtonClicked += HandleRemoveButtonClicked;
            View.CloseButtonClicked += HandleCloseButtonClicked;
            View.ShieldButtonClicked += HandleShieldButtonClicked;
            View.NextButtonClicked += HandleNextButtonClicked;
            View.PreviousButtonClicked += HandlePreviousButtonClicked;
            ShieldEnteredStateSignal.AddListener(HandleShieldEnteredStateSignal);
            ShieldRemovedSignal.AddListener(HandleShieldRemovedSignal);
            View.SecondPassed += HandleSeconPassed;
            View.ButtonClicked += HandleSound;
            // SetupShields must run first, because the highlighting in SetupActiveShield compares
            // against the type each button received from InitializeInfoButtons.
            SetupShields();
            SetupActiveShield();

        }

        public override void OnRemove()
        {
            View.RemoveButtonClicked -= HandleRemoveButtonClicked;
            View.CloseButtonClicked -= HandleCloseButtonClicked;
            View.ShieldButtonClicked -= HandleShieldButtonClicked;
            View.NextButtonClicked -= HandleNextButtonClicked;
            View.PreviousButtonClicked -= HandlePreviousButtonClicked;
            ShieldEnteredStateSignal.RemoveListener(HandleShieldEnteredStateSignal);
            ShieldRemovedSignal.RemoveListener(HandleShieldRemovedSignal);
            View.SecondPassed -= HandleSeconPassed;
            View.ButtonClicked -= HandleSound;
        }


        /// <summary>
        /// Redraws the active-shield summary for the shield held in ShieldSetModel. The highlighted
        /// button becomes that shield's type, and the active panel is shown only when that type is
        /// not None.
        /// </summary>
        void SetupActiveShield()
        {
            var shield = ShieldSetModel.ShieldInstance;
            var description = ShieldInfoSetModel.GetShieldInfoDescription(shield.ShieldStateType);
            View.RefreshShieldButtons(shield.ShieldStateType);
            View.ToggleShieldPanel(shield.ShieldStateType != ShieldStateType.None);

            // If the type has no description row, the header, icon, long text and time keep
            // whatever they showed before.
            if (description != null)
            {
                View.SetHeader(description.Header);
                View.SetShieldHeaderInfo(description.ShortInfo);
                View.SetShieldIcon(description.IconPath);
                View.SetDescription(description.LongInfo);
                View.SetTimeLeftText(TimeViewExtension.DisplayTime(shield.TimeLeft, 2, true));
            }

            // The one-second tick runs only while the shield is active, so the time text stops
            // updating once it is not.
            if (ShieldSetModel.IsShieldActive())
                View.LaunchCoroutine();
            else
                View.EndCoroutine();

        }

        void SetupShields()
        {
            var shields = new System.Collections.Generic.List<ShieldInfoViewData>();
            // Buttons are filled in the dictionary's enumeration order, so the n-th entry lands on
            // the n-th ShieldInfoButton.
            foreach (var item in ShieldInfoSetModel.ShieldInfoDescriptions)
            {
                var data = new ShieldInfoViewData()
                {
                    ShieldType = item.Value.ShieldStateType,
                    Name = item.Value.Name,
                    Icon = item.Value.IconPath
                };
                shields.Add(data);
            }
            View.InitializeInfoButtons(shields);
        }


        void HandleRemoveButtonClicked()
        {
            RemoveActiveShieldSignal.Dispatch();
        }

        /// <summary>
        /// Shows the long text for the chosen type and highlights it; a type without a description
        /// still moves the highlight but leaves the old text.
        /// </summary>
        void HandleShieldButtonClicked(ShieldStateType stateType)
        {
            var description = ShieldInfoSetModel.GetShieldInfoDescription(stateType);
            if (description != null)
                View.SetDescription(description.LongInfo);

            View.RefreshShieldButtons(stateType);
        }

        void HandleCloseButtonClicked()
        {
            UIController.Hide(UserInterfaceStateType.ShieldInfo);
        }

        void HandleShieldEnteredStateSignal(ShieldStateType shieldState)
        {
            SetupActiveShield();
        }

        void HandleShieldRemovedSignal()
        {
            SetupActiveShield();
        }

        void HandleSound(UISoundType type)
        {
            PlaySoundTypeSignal.Dispatch(type);
        }

        /// <summary>
        /// Next moves to the type one below the selected one in numeric value, except that None
        /// jumps to Shield.
        /// </summary>
        void HandleNextButtonClicked(ShieldStateType type)
        {
            if (type != ShieldStateType.None)
                type = ((ShieldStateType)((int)type - 1));
            else
                type = ShieldStateType.Shield;

            HandleShieldButtonClicked(type);
        }

        /// <summary>
        /// Previous mirrors Next: it moves one above in numeric value, except that Shield jumps to
        /// None.
        /// </summary>
        void HandlePreviousButtonClicked(ShieldStateType type)
        {
            if (type != ShieldStateType.Shield)
                type = ((ShieldStateType)((int)type + 1));
            else
                type = ShieldStateType.None;
            
            HandleShieldButtonClicked(type);
        }

        /// <summary>
        /// Called by the view's one-second tick; it reads TimeLeft fresh each time and formats it
        /// with the same DisplayTime arguments as SetupActiveShield.
        /// </summary>
        void HandleSeconPassed()
        {
            View.SetTimeLeftText(TimeViewExtension.DisplayTime(ShieldSetModel.ShieldInstance.TimeLeft,2,true));
        }
    }
}
