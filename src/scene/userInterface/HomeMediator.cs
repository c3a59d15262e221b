/*
 * Connects the home screen view to the game's services. It forwards pointer events to the
 * home-site signals and turns button clicks into UI state changes. It also keeps the new-entity
 * and new-log counters, the league badge, the mission counter, the recommended tasks and a
 * rotating special-offer panel up to date. OnRegister seeds each panel from current model state
 * and subscribes to view events and global signals, and OnRemove unsubscribes those same handlers.
 * Quest-related panels are recomputed from Quests whenever task, exploration, daily, upgrade or
 * contract signals fire. The special-offer panel shares _specialOfferIndex and moreThanOne between
 * UpdateSpecialOffersView, GetActiveOffer and OnSpecialOfferLoadNext, and is redrawn on every
 * Update.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.EventSystems;
using jalnemex.strategy.battleLog;
using jalnemex.strategy.config;
using jalnemex.strategy.contracts.controllers;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.entity.newEntity;
using jalnemex.strategy.entity.upgrade;
using jalnemex.strategy.league;
using jalnemex.strategy.missions;
using jalnemex.strategy.player;
using jalnemex.strategy.power;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.services;
using jalnemex.strategy.specialOffers;
using jalnemex.strategy.sound;
using jalnemex.utility;
using jalnemex.strategy.playerStash;


namespace jalnemex.strategy.scene.userInterface
{
	public class HomeMediator : UIMediator
	{
		private string _prevOfferImageSmall;
		/// <summary>
		/// Position in SpecialOffersModel.ShowList of the offer shown as current. The panel's
		/// OnLoadNext advances it, and GetActiveOffer wraps it back to 0 once it runs past the end
		/// of the list.
		/// </summary>
		private int _specialOfferIndex;

		/// <summary>
		/// Buffer reused across refreshes; UpdateRecommended clears it before
		/// Quests.GetRecommendedTasks fills it, so results never pile up from earlier calls.
		/// </summary>
		private List<Task> _recommendedTasks = new List<Task>();

		[Inject]
		public HomeView View { get; set; }

		[Inject]
		public NewEntityModel NewEntityModel { get; set; }

		[Inject]
		public UIControllerNew UIController { get; set; }

		[Inject]
		public DownHomeSitePointerSignal downHomeSitePointerSignal { get; set; }

		[Inject]
		public UpHomeSitePointerSignal upHomeSitePointerSignal { get; set; }

		[Inject]
		public DragHomeSitePointerSignal dragHomeSitePointerSignal { get; set; }

		[Inject]
		public PlayerModel PlayerModel { get; set; }

		[Inject]
		public LeagueService LeagueService { get; set; }

		[Inject]
		public TrophiesChangedSignal TrophiesChangedSignal { get; set; }

		[Inject]
		public NewEntitiesUpdatedSignal NewEntitiesUpdatedSignal { get; set; }

		[Inject]
		public CloseAllPopupsSignal CloseAllPopupsSignal { get; set; }

		[Inject]
		public NextLeagueChangedSignal NextLeagueChangedSignal { get; set; }

		[Inject]
		public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }

		[Inject]
		public UnitService UnitService { get; set; }

		[Inject]
		public BattleLogAddedSignal BattleLogAddedSignal { get; set; }

		[Inject]
		public BattleLogClearSignal BattleLogClearSignal { get; set; }

		[Inject]
		public SpecialOffersService SpecialOffersService { get; set; }

		[Inject]
		public SpecialOffersModel SpecialOffersModel { get; set; }

		[Inject]
		public TimeViewExtension TimeViewExtension { get; set; }

		[Inject]
		public ImageDownloader ImageDownloader { get; set; }

		[Inject]
		public Config Config { get; set; }

		[Inject]
		public Quests Quests { get; set; }

		[Inject]
		public TaskUpdatedSignal TaskUpdatedSignal { get; set; }

		[Inject]
		public TaskCompletedSignal TaskCompletedSignal { get; set; }

		[Inject]
		public TaskCollectedSignal TaskCollectedSignal { get; set; }

		[Inject]
		public Selection Selection { get; set; }

		[Inject]
		public UpdateSpecialQuestPanelSignal UpdateSpecialQuestPanelSignal { get; set; }

		[Inject]
		public PowerService PowerService { get; set; }

		[Inject]
		public StartExplorationSignal StartExplorationSignal { get; set; }

		[Inject]
		public ExplorationTaskFinishedSignal ExplorationTaskFinishedSignal { get; set; }

		[Inject]
		public NewDailyGeneratedSignal NewDailyGeneratedSignal { get; set; }

		[Inject]
		public EntityBeganUpgradingSignal EntityBeganUpgradingSignal { get; set; }

		[Inject]
		public EntityUpgradeCanceledSignal EntityUpgradeCanceledSignal { get; set; }

		[Inject]
		public ContractCreatedSignal ContractCreatedSignal { get; set; }

		[Inject]
		public StashController StashController { get; set; }

		[Inject]
		public BattleLogSetModel BattleLogSetModel { get; set; }

		[Inject]
		public HighlightMissionsTabSignal HighlightMissionsTabSignal { get; set; }

		/// <summary>
		/// Records whether the previous special-offer refresh saw more than one offer. This lets
		/// the refresh detect a drop from several offers to one and reset the carousel animator.
		/// </summary>
		private bool moreThanOne = false;
		/// <summary>
		/// Seeds every counter and panel from current model state before relying on signals, so the
		/// view is right even if no signal fires later. Quest-based panels are filled here only
		/// when Quests.Loaded is true.
		/// </summary>
		public override void OnRegister()
		{
			View.SetNewEntitiesText(NewEntityModel.Total);
			// Reuses the signal handler with the stored new-log count, which is the same int that
			// BattleLogAddedSignal delivers.
			HandleLogAdded(BattleLogSetModel.LogsNew);

			View.DownedPointer += OnDownedPointer;
			View.UppedPointer += OnUppedPointer;
			View.DraggedPointer += OnDraggedPointer;
			View.ButtonClicked += HandleSound;
			View.CompletedAnimationDone += UpdateRecommended;

			View.SpecialOffersHomePanel.OnClick += OnSpecialOffersButtonClick;
			View.SpecialOffersHomePanel.OnLoadNext += OnSpecialOfferLoadNext;

			UpdateSpecialQuestPanelSignal.AddListener(UpdateSpecialQuestPanel); 

			View.AttackButtonClicked.AddListener(OnAttackButtonClicked);
			View.ShopButtonClicked.AddListener(OnShopButtonClicked);
			View.SettingsButton.onClick.AddListener(OnSettingsButtonClicked);
			View.LogButton.onClick.AddListener(OnLogButtonClicked);
			View.TrophiesButton.onClick.AddListener(OnTrophiesButtonClick);
			View.ToggleChatButton.onClick.AddListener(OnToggleChat);
			View.ProfileButton.onClick.AddListener(OnProfileButtonClick);
			View.SpeedUpInventoryButton.onClick.AddListener(OnItemShopButtonClick);
			View.MissionsButton.onClick.AddListener(OpenMissions);
			HighlightMissionsTabSignal.AddListener(HandleMissionWidgedHighlight);

			View.SpecialQuestButton.onClick.AddListener(OnSpecialQuestButtonClick);

			HandleUpdateLeague();
			UpdateSpecialQuestPanel();
			UpdateSpecialOffersView();
			HandleMissionWidgedHighlight();

			NewDailyGeneratedSignal.AddListener(HandleDailyGenerated);
			StartExplorationSignal.AddListener(HandleExplorationStarted);
			ExplorationTaskFinishedSignal.AddListener(HandleExplorationTaskFinished);
			TrophiesChangedSignal.AddListener(HandleUpdateLeague);
			// A change of the next league opens the MyLeague screen through the same handler as
			// the trophies button.
			NextLeagueChangedSignal.AddListener(OnTrophiesButtonClick);
			NewEntitiesUpdatedSignal.AddListener(HandleNewEntitiesUpdatedSignal);
			BattleLogAddedSignal.AddListener(HandleLogAdded);
			EntityBeganUpgradingSignal.AddListener(HandleUpgradeStarted);
			EntityUpgradeCanceledSignal.AddListener(HandleUpgradeCanceled);
			ContractCreatedSignal.AddListener(HandleContractCreated);

			TaskUpdatedSignal.AddListener(OnTaskUpdated);
			TaskCompletedSignal.AddListener(OnTaskCompleted);
			TaskCollectedSignal.AddListener(OnTaskCollected);
			// Recommended tasks and the mission counter need loaded quest data; until then they
			// wait for later task signals.
			if(Quests.Loaded)
			{
				UpdateRecommended();
				UpdateMissionCounter();
			}
			// If a league promotion is active when the home screen registers, the league screen is
			// opened straight away.
			if(LeagueService.IsPromotionActive())
				UIController.Show(UserInterfaceStateType.MyLeague);
			base.OnRegister();
		}

		private void OnTaskUpdated(Task task)
		{
			UpdateRecommended();
			UpdateMissionCounter();
		}

		/// <summary>
		/// Puts the mission widget in front or not according to Quests.NeedState.HighlightMissions.
		/// It runs once at registration and again on each HighlightMissionsTabSignal.
		/// </summary>
		void HandleMissionWidgedHighlight()
		{
			View.SetMissionWidgedInFront(Quests.NeedState.HighlightMissions);
		}

		private void OnTaskCollected(Task task)
		{
			UpdateMissionCounter();
			UpdateSpecialQuestPanel();
		}

		/// <summary>
		/// Sets PowerService.CanAnimate to false while the completion animation plays.
		/// UpdateRecommended sets it back to true, and it runs when the view raises
		/// CompletedAnimationDone.
		/// </summary>
		private void OnTaskCompleted(Task task)
		{
			if(Quests.Loaded)
			{
				PowerService.CanAnimate = false;
				View.PlayMissionCompleted(task);
			}

			UpdateMissionCounter();
		}

		private void OnDraggedPointer(PointerEventData eventData)
		{
			dragHomeSitePointerSignal.Dispatch(eventData);
		}

		/// <summary>
		/// The special quest panel is shown only when the Special task count plus the completed
		/// Special count is non-zero and Quests.SpecialQuestPanelActive is set. For example, 0
		/// tasks plus 2 completed gives 2, so the panel shows if the flag is on.
		/// </summary>
		private void UpdateSpecialQuestPanel()
		{
			View.SetSpecialQuestPanelCount((Quests.GetExplorationTasksCount("Special") + Quests.GetExplorationTasksCompletedCount("Special")) != 0 && Quests.SpecialQuestPanelActive);
		}

		private void OnUppedPointer(PointerEventData eventData)
		{
			upHomeSitePointerSignal.Dispatch(eventData);
		}

		private void OnDownedPointer(PointerEventData eventData)
		{
			downHomeSitePointerSignal.Dispatch(eventData);
		}

		/// <summary>
		/// Removes each handler that OnRegister added, so a removed mediator stops reacting to the
		/// view and to global signals. RemoveHints comes from the base class.
		/// </summary>
		public override void OnRemove()
		{
			View.DownedPointer -= OnDownedPointer;
			View.UppedPointer -= OnUppedPointer;
			View.DraggedPointer -= OnDraggedPointer;
			View.ButtonClicked -= HandleSound;
			View.CompletedAnimationDone -= UpdateRecommended;

			View.SpecialOffersHomePanel.OnClick -= OnSpecialOffersButtonClick;
			View.SpecialOffersHomePanel.OnLoadNext -= OnSpecialOfferLoadNext;

			View.AttackButtonClicked.RemoveListener(OnAttackButtonClicked);
			View.ShopButtonClicked.RemoveListener(OnShopButtonClicked);
			View.SettingsButton.onClick.RemoveListener(OnSettingsButtonClicked);
			View.LogButton.onClick.RemoveListener(OnLogButtonClicked);
			View.ProfileButton.onClick.RemoveListener(OnProfileButtonClick);
			View.TrophiesButton.onClick.RemoveListener(OnTrophiesButtonClick);
			View.ToggleChatButton.onClick.RemoveListener(OnToggleChat);
			View.SpeedUpInventoryButton.onClick.RemoveListener(OnItemShopButtonClick);
			View.MissionsButton.onClick.RemoveListener(OpenMissions);
			HighlightMissionsTabSignal.RemoveListener(HandleMissionWidgedHighlight);
			View.SpecialQuestButton.onClick.RemoveListener(OnSpecialQuestButtonClick);

			UpdateSpecialQuestPanelSignal.RemoveListener(UpdateSpecialQuestPanel);

			TrophiesChangedSignal.RemoveListener(HandleUpdateLeague);
			NewDailyGeneratedSignal.RemoveListener(HandleDailyGenerated);
			StartExplorationSignal.RemoveListener(HandleExplorationStarted);
			ExplorationTaskFinishedSignal.RemoveListener(HandleExplorationTaskFinished);
			NextLeagueChangedSignal.RemoveListener(OnTrophiesButtonClick);
			NewEntitiesUpdatedSignal.RemoveListener(HandleNewEntitiesUpdatedSignal);
			BattleLogAddedSignal.RemoveListener(HandleLogAdded);
			EntityBeganUpgradingSignal.RemoveListener(HandleUpgradeStarted);
			EntityUpgradeCanceledSignal.RemoveListener(HandleUpgradeCanceled);
			ContractCreatedSignal.RemoveListener(HandleContractCreated);

			TaskCompletedSignal.RemoveListener(OnTaskCompleted);
			TaskCollectedSignal.RemoveListener(OnTaskCollected);
			TaskUpdatedSignal.RemoveListener(OnTaskUpdated);
			RemoveHints();
		}

		private void OnSpecialOffersButtonClick()
		{
			SpecialOffersService.OpenWindow(false);
		}

		private void OnBackButtonClicked()
		{
			UIController.Switch(UserInterfaceStateType.Menu);
		}

		/// <summary>
		/// When battle units take 5 or more housing space, popups are closed and battle selection
		/// opens. With 4, the training center opens instead, with Selection.OpenMissionSelection
		/// set first.
		/// </summary>
		private void OnAttackButtonClicked()
		{
			if(UnitService.GetBattleUnitTakenHousingSpace() >= 5)
			{
				CloseAllPopupsSignal.Dispatch();
				UIController.Show(UserInterfaceStateType.BattleSelection);

			}
			else //User doesn't have enough units
			{
				Selection.OpenMissionSelection = true;
				UIController.Show(UserInterfaceStateType.TrainingCenter);
			}
		}

		private void OnShopButtonClicked()
		{
			UIController.Show(UserInterfaceStateType.ShopMenu);
		}

		private void OnSettingsButtonClicked()
		{
			UIController.Show(UserInterfaceStateType.Settings);
		}

		private void OnItemShopButtonClick()
		{
			StashController.OpenScreen(ItemShopTabType.None);
		}

		/// <summary>
		/// Shows the battle log screen first and only then dispatches BattleLogClearSignal.
		/// </summary>
		private void OnLogButtonClicked()
		{
			UIController.Show(UserInterfaceStateType.BattleLog);
			BattleLogClearSignal.Dispatch();
		}

		private void OnTrophiesButtonClick()
		{
			UIController.Show(UserInterfaceStateType.MyLeague);
		}

		private void OnProfileButtonClick()
		{
			UIController.Show(UserInterfaceStateType.Profile);
		}

		private void HandleUpdateLeague()
		{
			View.UpdateLeague(PlayerModel.League);
		}

		private void OnToggleChat()
		{

		}

		private void HandleSound(UISoundType type)
		{
			PlaySoundTypeSignal.Dispatch(type);
		}

		private void HandleNewEntitiesUpdatedSignal(int num)
		{
			View.SetNewEntitiesText(num);

		}

		private void HandleLogAdded(int num)
		{
			View.SetNewLogsText(num);
		}

		/// <summary>
		/// Shows the panel when ShowList has entries or a super special offer is active. Otherwise
		/// it hides the panel, calls ShowSpecialOfferSessionDelay and stops. When only the super
		/// offer is active, the list is empty, so no current offer is loaded and the timer is left
		/// as it was.
		/// </summary>
		private void UpdateSpecialOffersView()
		{
			SpecialOffer specialOffer;
			bool showSpecialOffer = SpecialOffersModel.ShowList.Count > 0 || SpecialOffersService.IsSuperSpecialOfferActive();
			View.SpecialOffersHomePanel.gameObject.SetActive(showSpecialOffer);

			if(!showSpecialOffer)
			{
				SpecialOffersService.ShowSpecialOfferSessionDelay();
				return;//No special offers available
			}

			SpecialOffersService.UpdateTimings();

			//if the last one is removed then set animation value to first one
			if (SpecialOffersModel.ShowList.Count <= 1 && moreThanOne)
            {
				View.SpecialOffersHomePanel.ResetAnimator();
				View.SpecialOffersHomePanel.Animator.enabled = false;
            }

			// Recorded before the offers are loaded, so the next call can compare against this
			// count.
			moreThanOne = SpecialOffersModel.ShowList.Count > 1;
			specialOffer = GetActiveOffer(false);
			if (specialOffer != null)
				UpdateSpecialOffer(specialOffer);

			if (moreThanOne)
			{
				// GetActiveOffer reads the same _specialOfferIndex for both calls; the true
				// argument only decides which panel slot UpdateSpecialOffer fills.
				SpecialOffer nextOffer = GetActiveOffer(true);
				UpdateSpecialOffer(nextOffer, true);
			}

			// The rotation animator runs only while two or more offers are listed.
			View.SpecialOffersHomePanel.Animator.enabled = moreThanOne;

			if(specialOffer == null)
				return;

			// Remaining time is ValidUntil minus local now. For example, an offer valid until
			// 18:00 checked at 17:30 gives 30 minutes, which DisplayShortTime formats for the
			// timer.
			TimeSpan timeLeft = specialOffer.ValidUntil - DateTime.Now;
			string time = TimeViewExtension.DisplayShortTime(timeLeft);
			View.SpecialOffersHomePanel.UpdateTimer(time);
		}

		/// <summary>
		/// The index may step past the end of the list here; GetActiveOffer wraps it on the next
		/// refresh. For example, with 3 offers, index 2 becomes 3 and is then reset to 0.
		/// </summary>
		private void OnSpecialOfferLoadNext()
        {
			_specialOfferIndex++;
        }

		/// <summary>
		/// The download callback puts the sprite into the current slot, or into the second slot
		/// when next is true. On failure it only calls SetIconState(false). The theme is set right
		/// after Download is called, whatever the download result.
		/// </summary>
		private void UpdateSpecialOffer(SpecialOffer specialOffer, bool next = false)
		{
			ImageDownloader.Download(specialOffer.ImageUrlSmall,
				delegate (bool success, Sprite sprite)
				{
					if (success)
					{
						View.SpecialOffersHomePanel.SetIcon(sprite, next);
					}
					else
					{
						View.SpecialOffersHomePanel.SetIconState(success);
					}
				});

			View.SpecialOffersHomePanel.SetTheme(specialOffer.Theme, next);
		}

		/// <summary>
		/// The wrap check runs before the empty check, so an empty list also resets the index to 0
		/// (0 &lt;= 0) before null is returned. With 2 offers and index 2, the index becomes 0 and
		/// the first offer is returned.
		/// </summary>
		private SpecialOffer GetActiveOffer(bool next = false)
		{
			if (SpecialOffersModel.ShowList.Count <= _specialOfferIndex)
				_specialOfferIndex = 0;
			if (SpecialOffersModel.ShowList.Count == 0)
				return null;
			return SpecialOffersModel.ShowList[_specialOfferIndex];
		}

		/// <summary>
		/// Rebuilds the whole special-offer panel, including the countdown text, each time it runs.
		/// Update is Unity's per-frame message name.
		/// </summary>
		private void Update()
		{
			UpdateSpecialOffersView();
		}

		/// <summary>
		/// Chooses a counter by priority. If any rewards are collectible, that count is shown in
		/// red. Otherwise completed Daily, Special and Vip explorations are summed and shown in red
		/// if non-zero. Otherwise Daily and Special task counts (Vip excluded) are shown in blue.
		/// For example, 0 collectible, 0 completed and 3 Daily plus 1 Special tasks gives a blue 4.
		/// </summary>
		private void UpdateMissionCounter()
		{
			int counter = Quests.GetCollectibleCount();
			if(counter > 0)
			{
				View.SetRedCounter(counter);
			}
			else
			{
				counter = Quests.GetExplorationTasksCompletedCount("Daily");
				counter += Quests.GetExplorationTasksCompletedCount("Special");
				counter += Quests.GetExplorationTasksCompletedCount("Vip");
				if(counter > 0)
				{
					View.SetRedCounter(counter);
				}
				else
				{
					counter = Quests.GetExplorationTasksCount("Daily");
					counter += Quests.GetExplorationTasksCount("Special");
					View.SetBlueCounter(counter);
				}
			}
		}

		/// <summary>
		/// Re-enables PowerService animation, which OnTaskCompleted disables. It then fills the
		/// buffer with Quests' current recommendations and passes them to the view with the
		/// configured highlight delay.
		/// </summary>
		private void UpdateRecommended()
		{
			PowerService.CanAnimate = true;
			_recommendedTasks.Clear();
			Quests.GetRecommendedTasks(_recommendedTasks);
			View.SetRecommendedTasks(_recommendedTasks, Config.General.RecommendedTaskHighlightDelay);
		}

		private void OpenMissions()
		{
			UIController.Show(UserInterfaceStateType.Missions);
		}

		private void OnSpecialQuestButtonClick()
		{
			Quests.OpenMissionScreen(MissionTabType.SpecialQuests);
		}

		private void HandleExplorationStarted(Task task)
		{
			UpdateMissionCounter();
		}

		private void HandleExplorationTaskFinished(Task task)
		{
			UpdateMissionCounter();
		}

		private void HandleDailyGenerated()
		{
			UpdateMissionCounter();
			UpdateSpecialQuestPanel();
		}

		/// <summary>
		/// Upgrade starts, upgrade cancellations and new contracts all trigger a recompute of the
		/// recommended tasks; the entity id and contract themselves are not used.
		/// </summary>
		private void HandleUpgradeStarted(int entityId)
		{
			UpdateRecommended();
		}

		private void HandleUpgradeCanceled(int entityId)
		{
			UpdateRecommended();
		}

		private void HandleContractCreated(Contract contract)
		{
			UpdateRecommended();
		}
	}
}
