/*
 * Mediates the tutorial home screen. It forwards pointer down/up/drag from the view into the
 * homesite pointer signals and turns view button sounds into PlaySoundTypeSignal dispatches. It
 * opens the shop, settings, profile and battle-selection UI states. The attack button is made
 * visible either at registration, when Tutorial.ShowAttackButton is already set, or later when
 * ShowAttackButtonSignal fires. OnRemove undoes each subscription made in OnRegister and calls
 * RemoveHints before base.OnRemove.
 */
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.missions;
using jalnemex.strategy.sound;
using UnityEngine.EventSystems;
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.userInterface
{
	public class TutorialHomeMediator : UIMediator
	{
		[Inject]
		public Tutorial Tutorial { get; set; }

		[Inject]
		public TutorialHomeView View { get; set; }

		[Inject]
		public UIControllerNew UIController { get; set; }

		[Inject]
		public DownHomeSitePointerSignal downHomeSitePointerSignal { get; set; }

		[Inject]
		public UpHomeSitePointerSignal upHomeSitePointerSignal { get; set; }

		[Inject]
		public DragHomeSitePointerSignal dragHomeSitePointerSignal { get; set; }

        [Inject]
        public CloseAllPopupsSignal CloseAllPopupsSignal { get; set; }

		[Inject]
		public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }

		[Inject]
		public jalnemex.strategy.services.UnitService UnitService { get; set; }

        [Inject]
        public ShowAttackButtonSignal ShowAttackButtonSignal { get; set; }

		public override void OnRegister()
		{
			base.OnRegister();

			this.View.DownedPointer += OnDownedPointer;
			this.View.UppedPointer += OnUppedPointer;
			this.View.DraggedPointer += OnDraggedPointer;
            View.ButtonClicked += HandleSound;
			this.View.AttackButtonClicked.AddListener(OnAttackButtonClicked);
			this.View.ShopButtonClicked.AddListener(OnShopButtonClicked);
			this.View.SettingsButton.onClick.AddListener(OnSettingsButtonClicked);
			this.View.ProfileButton.onClick.AddListener(OnProfileButtonClick);

            ShowAttackButtonSignal.AddListener(HandleShowAttackButton);
            // Covers a flag already set before this mediator registered; the listener added just
            // above covers dispatches that arrive afterwards.
            if(Tutorial.ShowAttackButton)
            {
                View.AttackButton.gameObject.active = true;
            }
        }

		/// <summary>
		/// The pointer handlers pass the PointerEventData through untouched to the matching
		/// homesite signal.
		/// </summary>
		private void OnDraggedPointer(PointerEventData eventData)
		{
			dragHomeSitePointerSignal.Dispatch(eventData);
		}

		private void OnUppedPointer(PointerEventData eventData)
		{
			upHomeSitePointerSignal.Dispatch(eventData);
		}

		private void OnDownedPointer(PointerEventData eventData)
		{
			downHomeSitePointerSignal.Dispatch(eventData);
		}

		public override void OnRemove()
		{
			this.View.DownedPointer -= OnDownedPointer;
			this.View.UppedPointer -= OnUppedPointer;
			this.View.DraggedPointer -= OnDraggedPointer;
            View.ButtonClicked -= HandleSound;
            this.View.AttackButtonClicked.RemoveListener(OnAttackButtonClicked);
			this.View.ShopButtonClicked.RemoveListener(OnShopButtonClicked);
			this.View.SettingsButton.onClick.RemoveListener(OnSettingsButtonClicked);
			this.View.ProfileButton.onClick.RemoveListener(OnProfileButtonClick);

            ShowAttackButtonSignal.RemoveListener(HandleShowAttackButton);
			RemoveHints();
			base.OnRemove();
		}
		
		/// <summary>
		/// Attack clicks are ignored while the current tutorial subtask is a HintAttackSubtask; in
		/// every other case, including no current subtask, battle selection opens.
		/// </summary>
		private void OnAttackButtonClicked()
		{
			var subtask = this.Tutorial.GetCurrentSubtask();

			if(subtask != null && subtask is HintAttackSubtask)
			{
				// Skip
				return;
			}
			else
			{
				this.UIController.Show(UserInterfaceStateType.BattleSelection);
			}
		}

		private void OnShopButtonClicked()
		{
			this.UIController.Show(UserInterfaceStateType.ShopMenu);
		}

		private void OnSettingsButtonClicked()
		{
            this.UIController.Show(UserInterfaceStateType.Settings);
		}

		private void OnProfileButtonClick()
		{
			this.UIController.Show(UserInterfaceStateType.Profile);
		}

        void HandleSound(UISoundType type)
        {
            PlaySoundTypeSignal.Dispatch(type);
        }

        /// <summary>
        /// Only ever activates the button; nothing in this mediator hides it again.
        /// </summary>
        void HandleShowAttackButton()
        {
            View.AttackButton.gameObject.active = true;
        }
	}
}
