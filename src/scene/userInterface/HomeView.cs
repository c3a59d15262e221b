/*
 * Drives the home screen: it forwards attack and shop clicks as signals and MouseHandler pointer
 * input as events, and it fills badges, league and counters from values that callers pass in.
 * SetRecommendedTasks stores the task list and starts a coroutine that highlights up to three
 * slots in turn. PlayMissionCompleted stops that rotation, shows the finished task and restarts
 * the mission animator. Update then watches that animator until its "MissionBack" state has played
 * through, switches it off and raises CompletedAnimationDone. OnEnable adds listeners and
 * OnDisable removes the same ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using jalnemex.core.persistance;
using jalnemex.core.ui;
using jalnemex.strategy.league;
using jalnemex.strategy.missions;
using strange.extensions.signal.impl;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

namespace jalnemex.strategy.scene.userInterface
{
	public class HomeView : SoundView
	{
		[Inject] public GameConfigs GameConfigs { get; set; }

		public event Action<PointerEventData> DownedPointer;
		public event Action<PointerEventData> UppedPointer;
		public event Action CompletedAnimationDone;
		public event Action<PointerEventData> DraggedPointer;

		public Signal AttackButtonClicked = new Signal();
		public Signal ShopButtonClicked = new Signal();

		[SerializeField] private MouseHandler mouseHandler;
		[SerializeField] private Button shopButton;
		[SerializeField] private Button attackButton;

		[SerializeField] public Button SettingsButton;
		[SerializeField] public Button LogButton;
		[SerializeField] public Button ToggleChatButton;
		[SerializeField] public Button ProfileButton;
		[SerializeField] public Button SpeedUpInventoryButton;
		[SerializeField] public Button SpecialQuestButton;
		[SerializeField] public SpecialOffersHomePanel SpecialOffersHomePanel;

		[Header("New")] [SerializeField] public GameObject NewEntitiesPanel;
		[SerializeField] public TextMeshProUGUI NewEntitiesText;
		[SerializeField] public GameObject NewLogPanel;
		[SerializeField] public TextMeshProUGUI NewLogsText;

		[Header("Trophies")] [SerializeField] public Button TrophiesButton;
		[SerializeField] public TextMeshProUGUI TrophiesCount;
		[SerializeField] public Image LeagueIcon;
		[SerializeField] public Image LeagueIconShadow;

		[Header("Missions")] [SerializeField] public GameObject MissionsWidget;
		[SerializeField] public GameObject SpecialQuestPanel;
		[SerializeField] public GameObject ArrowHint;
		[SerializeField] public Canvas MissionsWidgetCanvas;
		[SerializeField] public TextMeshProUGUI RecommendedTaskName;
		[SerializeField] public GameObject RedCounter;
		[SerializeField] public TextMeshProUGUI RedCounterText;
		[SerializeField] public GameObject BlueCounter;
		[SerializeField] public TextMeshProUGUI BlueCounterText;
		[SerializeField] public Button MissionsButton;
		[SerializeField] public Animator MissionAnimator;
		/// <summary>
		/// Slots for recommended tasks; at most the first three are shown, and a slot's index
		/// matches its task's index in _tasks.
		/// </summary>
		[SerializeField] private List<MissionHighlightSlot> HighlightSlots;

		/// <summary>
		/// Set only by SetRecommendedTasks; PlayMissionCompleted reads its Count, so
		/// SetRecommendedTasks must have run first.
		/// </summary>
		private List<Task> _tasks;
		private int _taskIndex;
		private int _taskSecondsDelay;
		private IEnumerator _taskCoroutine;

		private void Update()
		{
			// The animator is enabled only from PlayMissionCompleted until its MissionBack state
			// reaches normalizedTime 1, which is one full pass. Disabling it before raising
			// CompletedAnimationDone stops the event from firing again next frame. The event is
			// raised without a null check, so it needs a subscriber.
			if (MissionAnimator.enabled)
			{
				if (MissionAnimator.GetCurrentAnimatorStateInfo(0).IsName("MissionBack"))
				{
					var currInfo = MissionAnimator.GetCurrentAnimatorStateInfo(0);
					if (currInfo.IsName("MissionBack") && currInfo.normalizedTime >= 1f)
					{
						MissionAnimator.enabled = false;
						CompletedAnimationDone();
					}
				}
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			attackButton.onClick.AddListener(OnAttackButtonClicked);
			shopButton.onClick.AddListener(OnShopButtonClicked);
			mouseHandler.DownedPointer += HandlePointerDowned;
			mouseHandler.UppedPointer += HandlePointerUpped;
			mouseHandler.DraggedPointer += HandlePointerDragged;
		}

		protected override void OnDisable()
		{
			attackButton.onClick.RemoveListener(OnAttackButtonClicked);
			shopButton.onClick.RemoveListener(OnShopButtonClicked);
			mouseHandler.DownedPointer -= HandlePointerDowned;
			mouseHandler.UppedPointer -= HandlePointerUpped;
			mouseHandler.DraggedPointer -= HandlePointerDragged;
		}

		/// <summary>
		/// When no league config exists for the current league, the trophy count and both icons
		/// stay unchanged; otherwise one loaded sprite goes to the icon and its shadow.
		/// </summary>
		public void UpdateLeague(PlayerLeagueModel playerLeagueModel)
		{
			var leagueImmutableInfo = GameConfigs.Get<LeagueImmutableInfo>(playerLeagueModel.Current);
			if (leagueImmutableInfo != null)
			{
				var sprite = Resources.Load<Sprite>(leagueImmutableInfo.IconPath);
				TrophiesCount.text = playerLeagueModel.Trophies.ToString();
				LeagueIcon.TrySetSprite(sprite);
				LeagueIconShadow.TrySetSprite(sprite);
			}
		}

		/// <summary>
		/// Forwards an up event through UppedPointer and a down event through DownedPointer. These
		/// events are raised without null checks, so each needs a subscriber.
		/// </summary>
		private void HandlePointerUpped(PointerEventData eventData)
		{
			UppedPointer(eventData);
		}

		private void HandlePointerDowned(PointerEventData eventData)
		{
			DownedPointer(eventData);
		}

		private void HandlePointerDragged(PointerEventData eventData)
		{
			DraggedPointer(eventData);
		}

		/// <summary>
		/// True raises the widget's canvas to sortingOrder 10 and shows the arrow hint; false
		/// returns it to its parent's sorting and leaves the order at 10, unused until the next
		/// true.
		/// </summary>
		public void SetMissionWidgedInFront(bool state)
		{
			if (state)
			{
				MissionsWidgetCanvas.overrideSorting = true;
				MissionsWidgetCanvas.sortingOrder = 10;
				ArrowHint.SetActive(true);
			}
			else
			{
				MissionsWidgetCanvas.overrideSorting = false;
				ArrowHint.SetActive(false);
			}
		}

		public void SetSpecialQuestPanelCount(bool state)
		{
			SpecialQuestPanel.SetActive(state);
		}

		public void SetNewLogsText(int count)
		{
			// Zero hides the badge; any other value, negatives included, shows it with the number.
			if (count == 0)
			{
				NewLogPanel.SetActive(false);
			}
			else
			{
				NewLogsText.text = count.ToString();
				NewLogPanel.SetActive(true);
			}
		}

		public void SetNewEntitiesText(int count)
		{
			if (count == 0)
			{
				NewEntitiesPanel.SetActive(false);
			}
			else
			{
				NewEntitiesText.text = count.ToString();
				NewEntitiesPanel.SetActive(true);
			}
		}

		public void SetRecommendedTasks(List<Task> tasks, int secondsDelay = 5)
		{
			// Stopping the earlier rotation first keeps two coroutines from stepping the same
			// _taskIndex.
			if (_taskCoroutine != null)
			{
				StopCoroutine(_taskCoroutine);
			}

			// With five tasks, slots 0 to 2 are shown and the rest are hidden; with none, every
			// slot is hidden.
			var minTask = Math.Min(tasks.Count, 3);
			for (int i = 0; i < minTask; i++)
			{
				HighlightSlots[i].gameObject.SetActive(true);
			}

			for (int i = minTask; i < HighlightSlots.Count; i++)
			{
				HighlightSlots[i].gameObject.SetActive(false);
			}

			_tasks = tasks;
			_taskIndex = 0;
			_taskSecondsDelay = secondsDelay;
			// The coroutine's first step runs inside StartCoroutine and highlights task 0. With an
			// empty list, HighlightTask returns without changes, so the next line's fallback text
			// is what shows.
			_taskCoroutine = UpdateRecommended();
			StartCoroutine(_taskCoroutine);
			RecommendedTaskName.text = _tasks.Count > 0 ? _tasks[0].Description : "No recommended tasks found";
		}

		private void HighlightTask(int index)
		{
			if (_tasks.Count <= index)
			{
				return;
			}

			var task = _tasks[index];
			for (int i = 0; i < HighlightSlots.Count; i++)
			{
				if (i == index)
				{
					HighlightSlots[i].Setup(true);
				}
				else
				{
					HighlightSlots[i].Setup(false);
				}
			}

			RecommendedTaskName.text = task != null ? task.Description : "No recommended tasks found";
		}

		private IEnumerator UpdateRecommended()
		{
			while (true)
			{
				HighlightTask(_taskIndex);

				_taskIndex++;
				// Wraps over the shown slots: with two tasks the order is 0, 1, 0, 1, and with
				// none the index stays 0.
				if (_taskIndex >= Math.Min(_tasks.Count, 3))
				{
					_taskIndex = 0;
				}

				yield return new WaitForSeconds(_taskSecondsDelay);
			}
		}

		private void OnAttackButtonClicked()
		{
			if (AttackButtonClicked != null)
			{
				AttackButtonClicked.Dispatch();
			}
		}

		private void OnShopButtonClicked()
		{
			if (ShopButtonClicked != null)
			{
				ShopButtonClicked.Dispatch();
			}
		}

		public void PlayMissionCompleted(Task task)
		{
			// Tasks are matched with ==. If the task is not in the list, no slot changes, but its
			// description is still shown below.
			for (int i = 0; i < _tasks.Count; i++)
			{
				if (_tasks[i] == task)
				{
					HighlightTask(i);
					break;
				}
			}

			// Clearing the handle lets a later SetRecommendedTasks skip StopCoroutine and start a
			// fresh rotation.
			if (_taskCoroutine != null)
			{
				StopCoroutine(_taskCoroutine);
				_taskCoroutine = null;
			}

			RecommendedTaskName.text = task.Description;
			MissionAnimator.enabled = true;
			// Rebind resets the animator to its default state, so the sequence replays from the
			// start each time; Update ends it.
			MissionAnimator.Rebind();
		}

		public void SetRedCounter(int value)
		{
			// Red and blue counters never show together: each setter hides the other first, and a
			// value of zero or less hides both.
			BlueCounter.SetActive(false);
			if (value > 0)
			{
				RedCounter.SetActive(true);
				RedCounterText.text = value.ToString();
			}
			else
			{
				RedCounter.SetActive(false);
			}
		}

		public void SetBlueCounter(int value)
		{
			RedCounter.SetActive(false);
			if (value > 0)
			{
				BlueCounter.SetActive(true);
				BlueCounterText.text = value.ToString();
			}
			else
			{
				BlueCounter.SetActive(false);
			}
		}
	}
}
