/*
 * Connects the missions window to the quest model: it fills the window's tabs with task rows,
 * reacts to button clicks on those rows, and keeps the tab counters and countdown titles current.
 * OnRegister attaches every signal and button listener, and OnRemove detaches the same set.
 * Switching tabs writes Quests.SelectedExplorationId and rebuilds that tab. The base tab is built
 * from recommended, collectible and per-category active tasks, while the Daily, Special and Vip
 * tabs are built from exploration tasks. The handlers change the cached _collectibleData and
 * _explorationData lists in place, then push them back to the view and refresh the counters.
 */
using System.Collections.Generic;
using jalnemex.strategy.alerts;
using jalnemex.strategy.config;
using jalnemex.strategy.currency;
using jalnemex.strategy.localization;
using jalnemex.strategy.missions;
using jalnemex.strategy.player;
using jalnemex.strategy.services;
using jalnemex.strategy.speedUpToken;
using jalnemex.strategy.vip;
using jalnemex.strategy.vip.controller;
using UnityEngine.Events;


namespace jalnemex.strategy.scene.userInterface
{
	public class MissionsMediator : UIMediator
	{
		[Inject] 				public MissionsView			View 							{ get; set; }

		[Inject]				public Quests 				Quests 							{ get; set; }
		[Inject]				public PlayerModel 			PlayerModel 					{ get; set; }
		[Inject] 				public CurrencySetModel 	CurrencySetModel 				{ get; set; }

		[Inject]				public UIControllerNew 		UIController 					{ get; set; }
		[Inject]				public TaskCollectedSignal 	TaskCollectedSignal 			{ get; set; }
		[Inject]				public StartExplorationSignal StartExplorationSignal 		{ get; set; }
		[Inject]				public ExplorationTaskFinishedSignal ExplorationTaskFinished{ get; set; }
		[Inject]				public SpeedUpTokenSetModel SpeedUpTokenSetModel 			{ get; set; }
		[Inject]				public SpeedUpTokenInvetoryController SpeedUpTokenInvetoryController 	{ get; set; }
		[Inject]				public TimeViewExtension TimeViewExtension 					{ get; set; }
		[Inject]				public jalnemex.strategy.scene.site.SecondPassedSignal SecondPassedSignal 		{ get; set; }
		[Inject]				public NewDailyGeneratedSignal NewDailyGeneratedSignal 		{ get; set; }
		[Inject]				public LocalizationModel LocalizationModel 					{ get; set; }
		[Inject]				public Config Config									 	{ get; set; }
		[Inject]				public AtlasHelper AtlasHelper 								{ get; set; }

		[Inject] 				public VipStatusModel				VipStatusModel 				{ get; set; }
		[Inject] 				public VipSubscriptionStateChangedSignal VipSubscriptionStateChangedSignal { get; set; }
		[Inject] 				public RequestConfirmationPopupSignal RequestConfirmationPopupSignal { get; set; 	}
		[Inject] 				public ConstructAlertMessageSignal	ConstructAlertMessageSignal { get; set; }
		[Inject] 				public QuestsSelectedUpdated		QuestsSelectedUpdated 		{ get; set; }

		[Inject]                public Selection            Selection                      { get; set; }

		/// <summary>
		/// Data for the "Completed" category from the last base-tab build, or null when that build
		/// found no collectible tasks; HandleCollect removes rows from its Tasks list.
		/// </summary>
		private MissionsView.QuestsData _collectibleData;
		/// <summary>
		/// Data for the exploration tab filled most recently; it is replaced only when that tab has
		/// at least one task, so it can still hold an earlier tab's rows, and it stays null until
		/// some exploration tab with tasks has been filled.
		/// </summary>
		private MissionsView.QuestsData _explorationData;
		/// <summary>
		/// Reused buffer that is cleared before each Quests query; CreateTaskData copies its tasks
		/// into a new list, so refilling the buffer leaves data already handed to the view
		/// untouched.
		/// </summary>
		private List<Task> _tasks = new List<Task>();

		/// <summary>
		/// No tab content is built directly here: contents are built only in HandleTabChange, so
		/// the first tab appears only if the view raises OnTabChange, and the handler is attached
		/// before the tab is assigned.
		/// </summary>
		public override void OnRegister()
		{
			this.SecondPassedSignal.AddListener(this.HandleSecondPassed);
			this.TaskCollectedSignal.AddListener(this.HandleTaskCollected);
			this.ExplorationTaskFinished.AddListener(this.HandleExplorationTaskFinished);
			this.NewDailyGeneratedSignal.AddListener(this.HandleDailyGenerated);
			this.VipSubscriptionStateChangedSignal.AddListener(this.HandleVipSubscriptionAdded);

			this.View.CloseButton.onClick.AddListener(this.HandleCloseButton);
			this.View.BackgroundButton.onClick.AddListener(this.HandleCloseButton);
			this.View.ActivateVipButton.onClick.AddListener(this.HandleActivateVip);
			this.View.ResetDailyButton.onClick.AddListener(this.HandleResetDaily);

			this.View.OnTabChange += this.HandleTabChange;
			this.View.TabType = Selection.SelectedQuestTab;

			// The daily reset cost is shown as a plain number turned into a string by
			// concatenation.
			this.View.ResetCostText.text = Config.General.QuestsDailyResetCost + "";

			// Tab counters are set even before any tab content exists.
			this.UpdateCounters();
		}

		public override void OnRemove()
		{
			this.SecondPassedSignal.RemoveListener(this.HandleSecondPassed);
			this.TaskCollectedSignal.RemoveListener(this.HandleTaskCollected);
			this.NewDailyGeneratedSignal.RemoveListener(this.HandleDailyGenerated);
			this.ExplorationTaskFinished.RemoveListener(this.HandleExplorationTaskFinished);
			this.VipSubscriptionStateChangedSignal.RemoveListener(this.HandleVipSubscriptionAdded);

			this.View.CloseButton.onClick.RemoveListener(this.HandleCloseButton);
			this.View.BackgroundButton.onClick.RemoveListener(this.HandleCloseButton);
			this.View.ActivateVipButton.onClick.RemoveListener(this.HandleActivateVip);
			this.View.ResetDailyButton.onClick.RemoveListener(this.HandleResetDaily);

			this.View.OnTabChange -= this.HandleTabChange;
			// Later openings start on the base tab unless something sets
			// Selection.SelectedQuestTab again first.
			Selection.SelectedQuestTab = MissionTabType.BaseQuests;
		}

		/// <summary>
		/// Once a second, only the countdown title is refreshed. Special shares the daily reset
		/// countdown, Vip shows it only when VIP is active, and the base tab has no timer.
		/// </summary>
		private void HandleSecondPassed()
		{
			switch (this.View.TabType)
			{
				case MissionTabType.DailyQuests:
				case MissionTabType.SpecialQuests:
					this.UpdateDailyQuestsTitle();
					break;
				case MissionTabType.VipQuests:
					this.UpdateVipQuestsTitle();
					break;
			}
		}

		/// <summary>
		/// SelectedExplorationId has to be written before the Update call, because
		/// CreateExplorationTaskData reads it to find the active exploration task and to apply the
		/// VIP rule. QuestsSelectedUpdated is dispatched only after the content is built.
		/// </summary>
		private void HandleTabChange(MissionTabType tabType)
		{
			this.RemoveHints();

			switch (tabType)
			{
				case MissionTabType.BaseQuests:
					// The base tab never shows the empty-quest blocker, and it clears the
					// exploration selection with an empty string.
					this.View.UpdateEmptyQuestBlocker(false);
					this.Quests.SelectedExplorationId = string.Empty;
					this.UpdateBaseQuests();
					break;
				case MissionTabType.DailyQuests:
					this.Quests.SelectedExplorationId = "Daily";
					this.UpdateDailyQuests();
					break;
				case MissionTabType.SpecialQuests:
					this.Quests.SelectedExplorationId = "Special";
					this.UpdateSpecialQuests();
					break;
				case MissionTabType.VipQuests:
					this.Quests.SelectedExplorationId = "Vip";
					this.UpdateVipQuests();
					break;
			}

			QuestsSelectedUpdated.Dispatch();

			base.OnRegister();
		}

		/// <summary>
		/// Rebuilds the current tab, but only for exploration tabs; there is no BaseQuests case,
		/// which matches HandleDailyGenerated calling it only when the base tab is not shown.
		/// </summary>
		private void UpdateTab()
		{
			switch (this.View.TabType)
			{
				case MissionTabType.DailyQuests:
					this.UpdateDailyQuests();
					break;
				case MissionTabType.SpecialQuests:
					this.UpdateSpecialQuests();
					break;
				case MissionTabType.VipQuests:
					this.UpdateVipQuests();
					break;
			}
		}
		
		/// <summary>
		/// Categories are filled in this order: "Recommended", then "Completed" only when tasks are
		/// ready to collect, then each entry of Quests.Categories except Tutorial and Exploration.
		/// Collectible rows get the Collect button; all other rows get the Reward button.
		/// </summary>
		private void UpdateBaseQuests()
		{
			this.View.UpdateTitle(this.LocalizationModel.GetLocalizedValue("BaseQuestsText"), MissionsView.TitleType.Default);

			this._tasks.Clear();
			this.Quests.GetRecommendedTasks(this._tasks);

			MissionsView.QuestsData data = new MissionsView.QuestsData
			{
				Tasks = this.CreateTaskData(this._tasks, MissionTask.ButtonState.Reward),
				OnCollect = this.HandleCollect,
				OnReward = this.HandleReward
			};
			this.View.FillCategory("Recommended", data);

			this._tasks.Clear();
			this.Quests.GetCollectibleTasks(this._tasks);

			if (this._tasks.Count > 0)
			{
				this._collectibleData = new MissionsView.QuestsData
				{
					Tasks = this.CreateTaskData(this._tasks, MissionTask.ButtonState.Collect),
					OnCollect = this.HandleCollect,
					OnReward = this.HandleReward
				};
				this.View.FillCategory("Completed", this._collectibleData);
			}
			else
			{
				// Cleared so that a stale list from an earlier build is not kept.
				this._collectibleData = null;
			}

			Dictionary<string, List<TaskSubcategory>> categories = this.Quests.Categories;
			foreach (KeyValuePair<string, List<TaskSubcategory>> kvp in categories)
			{
				if (kvp.Key == "Tutorial")
					continue;
				if (kvp.Key == "Exploration")
					continue;

				this._tasks.Clear();
				this.Quests.GetActiveTasks(kvp.Key, this._tasks);

				data = new MissionsView.QuestsData
				{
					Tasks = this.CreateTaskData(this._tasks, MissionTask.ButtonState.Reward),
					OnCollect = this.HandleCollect,
					OnReward = this.HandleReward
				};
				this.View.FillCategory(kvp.Key, data);
			}

			this.View.SetQuestEmptyState(false);
		}

		/// <summary>
		/// A null list neither fills rows nor changes the empty state. An empty list sets the empty
		/// state without filling, and _explorationData keeps its previous value.
		/// </summary>
		private void UpdateDailyQuests()
		{
			this.UpdateDailyQuestsTitle();

			List<Task> list = this.Quests.GetExplorationTasks("Daily");
			if (list != null && list.Count > 0)
			{
	
				this._explorationData = new MissionsView.QuestsData
				{
					Tasks = this.CreateExplorationTaskData(list), 
					OnStart = this.HandleExplorationStart,
					OnProgress = this.OnOtherInProgress,
					OnSpeedup = this.HandleExplorationSpeedup,
					OnCollect = this.HandleExplorationCollect,
					OnReward = this.HandleReward
				};
				this.View.FillExplorations(this._explorationData);
			}

			if (list != null)
			{
				this.View.SetQuestEmptyState(list.Count == 0);
			}
		}

		/// <summary>
		/// Same as the Daily tab but reads the "Special" subcategory; its title also uses the daily
		/// reset countdown.
		/// </summary>
		private void UpdateSpecialQuests()
		{
			this.UpdateDailyQuestsTitle();

			List<Task> list = this.Quests.GetExplorationTasks("Special");
			if (list != null && list.Count > 0)
			{
	
				this._explorationData = new MissionsView.QuestsData
				{
					Tasks = this.CreateExplorationTaskData(list), 
					OnStart = this.HandleExplorationStart,
					OnProgress = this.OnOtherInProgress,
					OnSpeedup = this.HandleExplorationSpeedup,
					OnCollect = this.HandleExplorationCollect,
					OnReward = this.HandleReward
				};
				this.View.FillExplorations(this._explorationData);
			}

			if (list != null)
			{
				this.View.SetQuestEmptyState(list.Count == 0);
			}
		}

		/// <summary>
		/// Unlike Daily and Special, this also wires OnVipRequired, so rows in the StartVipRequired
		/// state can raise the VIP alert.
		/// </summary>
		private void UpdateVipQuests()
		{
			this.UpdateVipQuestsTitle();

			List<Task> list = this.Quests.GetExplorationTasks("Vip");
			if (list != null && list.Count > 0)
			{
	
				this._explorationData = new MissionsView.QuestsData
				{
					Tasks = this.CreateExplorationTaskData(list), 
					OnStart = this.HandleExplorationStart,
					OnVipRequired = this.HandleVipRequired,
					OnProgress = this.OnOtherInProgress,
					OnSpeedup = this.HandleExplorationSpeedup,
					OnCollect = this.HandleExplorationCollect,
					OnReward = this.HandleReward
				};
				this.View.FillExplorations(this._explorationData);
			}

			if (list != null)
			{
				this.View.SetQuestEmptyState(list.Count == 0);
			}
		}

		/// <summary>
		/// The title is the localized text, a newline, then the remaining time until the daily
		/// reset; the same time string also becomes the empty-state title.
		/// </summary>
		private void UpdateDailyQuestsTitle()
		{
			string time = this.TimeViewExtension.DisplayTime(this.Quests.TimeUntilDailyReset, 0, false, false);

			this.View.UpdateTitle(this.LocalizationModel.GetLocalizedValue("DailyTasksResetIn") + "\n" + time, MissionsView.TitleType.Daily);
			this.View.SetQuestEmptyTitle(time);
		}

		/// <summary>
		/// Without active VIP the title shows only the RequireVip text, with no countdown.
		/// </summary>
		private void UpdateVipQuestsTitle()
		{
			if (!this.VipStatusModel.Active)
			{
				this.View.UpdateTitle(this.LocalizationModel.GetLocalizedValue("RequireVip"), MissionsView.TitleType.Vip);
			}
			else
			{
				this.UpdateDailyQuestsTitle();
			}
		}

		private void UpdateCounters()
		{
			int baseReadyCount = this.Quests.GetCollectibleCount();
			this.View.BaseQuestsTab.SetRedCounter(baseReadyCount);

			this.UpdateExplorationCounter("Daily", this.View.DailyQuestsTab);
			this.UpdateExplorationCounter("Special", this.View.SpecialQuestsTab);
			this.UpdateExplorationCounter("Vip", this.View.VipQuestsTab);
		}

		/// <summary>
		/// The tab shows a red counter of completed tasks when there are any, otherwise a blue
		/// counter of all tasks. For example, 2 completed gives red 2, while 0 completed out of 5
		/// gives blue 5.
		/// </summary>
		private void UpdateExplorationCounter(string subcategoryId, PanelTab tab)
		{
			int count = this.Quests.GetExplorationTasksCompletedCount(subcategoryId);
			if (count > 0)
			{
				tab.SetRedCounter(count);
			}
			else
			{
				count = this.Quests.GetExplorationTasksCount(subcategoryId);
				tab.SetBlueCounter(count);
			}
		}

		/// <summary>
		/// Sprites are looked up by task category; a category with no entry leaves the sprite null.
		/// Every row gets the same button state, and list rewards are built with the true flag,
		/// whereas the popups use false.
		/// </summary>
		private List<MissionsView.TaskData> CreateTaskData(List<Task> tasks, MissionTask.ButtonState defaultButtonState)
		{
			List<MissionsView.TaskData> list = new List<MissionsView.TaskData>();
			UnityEngine.Sprite iconBackgroundActive = this.AtlasHelper.GetSprite(Quests.IconBackgroundActive);

			for (int i = 0; i < tasks.Count; i++)
			{
				Task task = tasks[i];

				UnityEngine.Sprite icon = null;
				if (Quests.CategoryIcons.ContainsKey(task.Category))
					icon = this.AtlasHelper.GetSprite(Quests.CategoryIcons[task.Category]);

				UnityEngine.Sprite iconBackground = null;
				if (Quests.CategoryIconBackgrounds.ContainsKey(task.Category))
					iconBackground = this.AtlasHelper.GetSprite(Quests.CategoryIconBackgrounds[task.Category]);

				list.Add(new MissionsView.TaskData{
					Task = task, 
					Icon = icon, 
					IconBackground = iconBackground, 
					IconBackgroundActive = iconBackgroundActive, 
					ButtonState = defaultButtonState,
					Rewards = Quests.CreateRewardList(task, true)
				});
			}

			return list;
		}

		/// <summary>
		/// Resolving the button state, with A active, B collectable and C neither: A shows Speedup,
		/// B shows Collect and C shows StartInactive. With no active task, C shows Start. On the
		/// Vip tab without VIP, C shows StartVipRequired whether or not a task is active, while A
		/// and B keep Speedup and Collect.
		/// </summary>
		private List<MissionsView.TaskData> CreateExplorationTaskData(List<Task> tasks)
		{
			List<MissionsView.TaskData> list = new List<MissionsView.TaskData>();

			ExplorationTask activeExplorationTask = this.Quests.GetActiveExplorationTask(Quests.SelectedExplorationId);
			MissionTask.ButtonState defaultButtonState = 
				activeExplorationTask == null ? MissionTask.ButtonState.Start : MissionTask.ButtonState.StartInactive;
			if (Quests.SelectedExplorationId == "Vip")
			{
				defaultButtonState = this.VipStatusModel.Active ? defaultButtonState : MissionTask.ButtonState.StartVipRequired;
			}

			UnityEngine.Sprite iconBackgroundActive = this.AtlasHelper.GetSprite(Quests.IconBackgroundActive);

			for (int i = 0; i < tasks.Count; i++)
			{
				ExplorationTask task = (ExplorationTask)tasks[i];

				UnityEngine.Sprite icon = null;
				// Icon lookup tries the quest id first and falls back to the subcategory;
				// background lookup tries the subcategory first and falls back to the category.
				if (Quests.QuestIcons.ContainsKey(task.Id))
					icon = this.AtlasHelper.GetSprite(Quests.QuestIcons[task.Id]);
				else if (Quests.SubcategoryIcons.ContainsKey(task.Subcategory))
					icon = this.AtlasHelper.GetSprite(Quests.SubcategoryIcons[task.Subcategory]);

				UnityEngine.Sprite iconBackground = null;
				if (Quests.SubcategoryIconBackgrounds.ContainsKey(task.Subcategory))
					iconBackground = this.AtlasHelper.GetSprite(Quests.SubcategoryIconBackgrounds[task.Subcategory]);
				else if (Quests.CategoryIconBackgrounds.ContainsKey(task.Category))
					iconBackground = this.AtlasHelper.GetSprite(Quests.CategoryIconBackgrounds[task.Category]);

				// Force display of the active task.
				MissionTask.ButtonState buttonState = MissionTask.ButtonState.Speedup;
				// The active task shows Speedup even when it is also collectable.
				if (task != activeExplorationTask)
				{
					buttonState = task.Collectable ? MissionTask.ButtonState.Collect : defaultButtonState;
				}

				list.Add(new MissionsView.TaskData{
					Task = task, 
					Icon = icon, 
					IconBackground = iconBackground, 
					IconBackgroundActive = iconBackgroundActive, 
					ButtonState = buttonState,
					Rewards = Quests.CreateRewardList(task, true)
				});
			}

			return list;
		}

		private void HandleTaskCollected(Task task)
		{
			this.UpdateCounters();
		}

		/// <summary>
		/// Opens the reward popup, with the reward list built using the false flag.
		/// </summary>
		private void HandleReward(MissionsView.TaskData data)
		{
			this.View.ShowRewards(data.Task.Name, data.Task.Description, this.Quests.CreateRewardList(data.Task, false));
		}

		private void HandleCloseButton()
		{
			this.UIController.Hide(UserInterfaceStateType.Missions);
		}

		/// <summary>
		/// The reward list is built and shown before Collect runs. The row's object is destroyed at
		/// once and removed from _collectibleData, and when the last row goes the whole Completed
		/// category is removed from the view.
		/// </summary>
		private void HandleCollect(MissionsView.TaskData data)
		{
			this.View.ShowCollectRewards(this.Quests.CreateRewardList(data.Task, false), this.Config.General.QuestsRewardTimer);
			data.Task.Collect();

			UnityEngine.Object.DestroyImmediate(data.Ref.gameObject);
			int index = this._collectibleData.Tasks.IndexOf(data);
			if (index != -1)
			{
				this._collectibleData.Tasks.RemoveAt(index);
				if (this._collectibleData.Tasks.Count == 0)
				{
					this.View.RemoveCompletedCategory();
				}
			}
		}

		/// <summary>
		/// Enforces one running exploration: the clicked row becomes Speedup and every other Start
		/// row becomes StartInactive. Rows in StartVipRequired or Collect are left alone. The task
		/// is started before the view is redrawn from the changed data.
		/// </summary>
		private void HandleExplorationStart(MissionsView.TaskData data)
		{
			data.ButtonState = MissionTask.ButtonState.Speedup;
			List<MissionsView.TaskData> list = this._explorationData.Tasks;
			for (int i = 0; i < list.Count; i++)
			{
				MissionsView.TaskData subdata = list[i];
				if (subdata.ButtonState == MissionTask.ButtonState.Start)
				{
					subdata.ButtonState = MissionTask.ButtonState.StartInactive;
				}
			}

			data.Task.Start(false);

			this.View.UpdateExplorations(this._explorationData);
			this.UpdateCounters();
		}

		/// <summary>
		/// Shows an error alert with the localized VIP-required text.
		/// </summary>
		private void HandleVipRequired()
		{
			this.ConstructAlertMessageSignal.Dispatch(AlertMessageType.StaticText, 
				new List<object>{this.LocalizationModel.GetLocalizedValue(LocalizationTermType.VipRequiredAlert), AlertType.Error});
		}

		/// <summary>
		/// Shows an error alert saying another quest is in progress; the view calls it when an
		/// inactive start button is pressed.
		/// </summary>
		private void OnOtherInProgress()
		{
			this.ConstructAlertMessageSignal.Dispatch(AlertMessageType.StaticText, 
				new List<object>{this.LocalizationModel.GetLocalizedValue(LocalizationTermType.OtherQuestInProgress), AlertType.Error});
		}

		/// <summary>
		/// The clicked row is not used: the target is set to ExplorationTask before the speed-up
		/// inventory opens, so that inventory acts on exploration tasks.
		/// </summary>
		private void HandleExplorationSpeedup(MissionsView.TaskData data)
		{
			this.SpeedUpTokenSetModel.Target = SpeedUpTargetType.ExplorationTask;
			this.SpeedUpTokenInvetoryController.ShowView();
		}

		/// <summary>
		/// The row is removed from the cached list before Collect runs and before its object is
		/// destroyed. The empty state is then worked out from a fresh query for the selected
		/// subcategory, not from the cached list.
		/// </summary>
		private void HandleExplorationCollect(MissionsView.TaskData data)
		{
			this.View.ShowCollectRewards(this.Quests.CreateRewardList(data.Task, false), this.Config.General.QuestsRewardTimer);

			int index = this._explorationData.Tasks.IndexOf(data);
			this._explorationData.Tasks.RemoveAt(index);

			data.Task.Collect();

			UnityEngine.Object.DestroyImmediate(data.Ref.gameObject);

			this.UpdateCounters();

			List<Task> list = this.Quests.GetExplorationTasks(this.Quests.SelectedExplorationId);
			if (list != null)
			{
				this.View.SetQuestEmptyState(list.Count == 0);
			}
		}

		/// <summary>
		/// Only the shown exploration list is touched. The finished task becomes Collect, and
		/// StartInactive rows go back to Start, which undoes what HandleExplorationStart did.
		/// StartVipRequired rows stay as they are.
		/// </summary>
		private void HandleExplorationTaskFinished(ExplorationTask task)
		{
			if (this._explorationData == null)
				return;

			MissionsView.TaskData data = this._explorationData.FindData(task);
			if (data != null)
			{
				data.ButtonState = MissionTask.ButtonState.Collect;

				List<MissionsView.TaskData> list = this._explorationData.Tasks;
				for (int i = 0; i < list.Count; i++)
				{
					MissionsView.TaskData subdata = list[i];
					if (subdata.ButtonState == MissionTask.ButtonState.StartInactive)
					{
						subdata.ButtonState = MissionTask.ButtonState.Start;
					}
				}

				this.View.UpdateExplorations(this._explorationData);

				// The row animates after the redraw so the highlight lands on the updated row.
				data.Ref.Animate();

				this.UpdateCounters();
			}
		}

		/// <summary>
		/// On a new daily batch, the base tab is left as it is; any exploration tab is emptied
		/// before being rebuilt, so old rows are not kept.
		/// </summary>
		private void HandleDailyGenerated()
		{
			if (this.View.TabType != MissionTabType.BaseQuests)
			{
				this.View.EmptyContent();
				this.UpdateTab();
				this.UpdateCounters();
			}
		}

		private void HandleActivateVip()
		{
			this.UIController.Show(UserInterfaceStateType.VipSubscriptionPurchase);
		}

		/// <summary>
		/// Only a visible Vip tab is rebuilt; otherwise the new VIP state shows up the next time
		/// that tab is opened.
		/// </summary>
		private void HandleVipSubscriptionAdded()
		{
			if (this.View.TabType == MissionTabType.VipQuests)
			{
				this.UpdateVipQuests();
			}
		}

		/// <summary>
		/// No reset happens here: the button only dispatches a DailyReset confirmation request.
		/// </summary>
		private void HandleResetDaily()
		{
			this.RequestConfirmationPopupSignal.Dispatch(ConfirmationType.DailyReset);
		}
	}
}
