/*
 * Runs the tutorial as a chain of tasks read from a JSON resource. Initialize turns the tutorial
 * on at most once, and only when the player has not completed it and the config enables it. Start
 * then loads the task array, starts task 0, routes mission state updates to the running task and
 * announces the tutorial. Each task comes from TaskService and reports back through OnDone, which
 * advances to the next index. Stepping past the last task runs Finished, which marks the tutorial
 * complete for the player and returns to the home screen.
 */
using LitJson;
using System;
using System.Linq;
using UnityEngine;
using jalnemex.strategy.config;
using jalnemex.strategy.entity;
using jalnemex.strategy.player;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;

namespace jalnemex.strategy.missions
{
    public class Tutorial
    {
        [Inject] public Missions Missions { get; set; }
        
        [Inject] public TaskService TaskService { get; set; }
        [Inject] public PlayerService PlayerService { get; set; }
        [Inject] public Config Config { get; set; }

        [Inject] public ResourceLoaderService ResourceLoaderService { get; set; }
        [Inject] public TutorialActiveSignal TutorialActiveSignal { get; set; }
        [Inject] public TutorialFinishedSignal TutorialFinishedSignal { get; set; }
        [Inject] public ShopMenuModel ShopMenuModel { get; set; }
        [Inject] public TutorialStateChangedSignal TutorialStateChangedSignal { get; set; }
        [Inject] public UIControllerNew UIController { get; set; }

        [Inject] public UnitService UnitService { get; set; }
        
        /// <summary>
        /// Set by Initialize and cleared by Finished; Start does its work only while it is true.
        /// </summary>
        public bool Active;
        public bool ShowAttackButton;
        
        
        public EntityType NeedEntityType;
        public EntityType NeedUpgradeEntityType;
        
        
        private JsonData _tasks;
        private Task _currentTask;
        private int _currentTaskId;
        private bool _auto;

        /// <summary>
        /// Guard that makes Initialize take effect on its first call only, so later calls cannot
        /// switch the tutorial back on.
        /// </summary>
        private bool _started;

        public Tutorial()
        {
        }

        public void Initialize()
        {
            if (_started)
            {
                return;
            }

            _started = true;

            if (!PlayerService.Model.TutorialCompleted && Config.General.TutorialActive)
            {
                Active = true;
            }
        }

        /// <summary>
        /// Ends the running task and resets the index to 0; Active and the loaded task list are
        /// left as they are.
        /// </summary>
        public void Unload()
        {
            if (_currentTask != null)
            {
                _currentTask.End();
                _currentTask = null;
            }

            _currentTaskId = 0;
        }


        public void Start()
        {
            if (Active)
            {
                var data = ResourceLoaderService.LoadFile(ResourceType.Tutorial);
                _tasks = JsonMapper.ToObject(data);


                _currentTask = null;
                _auto = false;
                Active = true;
                StartTask(0);
                // From here on, each mission state change dispatches TutorialStateChangedSignal
                // and is passed on to the current task.
                Missions.OnStateUpdated = HandleStateUpdate;
                TutorialActiveSignal.Dispatch();
            }
            else
            {
                // Inactive tutorial: go straight to the home screen.
                UIController.Switch(UserInterfaceStateType.Home);
            }
        }

        void HandleStateUpdate()
        {
            TutorialStateChangedSignal.Dispatch();

            if (_currentTask != null)
            {
                _currentTask.StateUpdated();
            }
        }

        /// <summary>
        /// Ends the previous task before anything else, so one that finishes here is also ended. An
        /// index at or past the end finishes the tutorial: with 5 tasks, StartTask(5) gives 5 &lt;=
        /// 5 and calls Finished.
        /// </summary>
        private void StartTask(int taskId)
        {
            if (_currentTask != null)
            {
                _currentTask.End();
            }

            if (_tasks.Count <= taskId)
            {
                Finished();
                return;
            }

            var task = _tasks[taskId];

            _currentTaskId = taskId;
            _currentTask = TaskService.Create(task);
            _currentTask.Load(task);
            _currentTask.OnDone = NextTask;

            // A task that is already satisfied on load is skipped at once; a run of such tasks is
            // passed through by nested StartTask and NextTask calls.
            if (_currentTask.IsCompleted())
            {
                NextTask(null);
            }
            else
            {
                Debug.LogError($"NotCompleted: {_currentTaskId}");
                // _auto is always false after Start.
                _currentTask.Start(_auto);
            }
        }

        /// <summary>
        /// The task argument is ignored; progress always comes from _currentTaskId, so a skipped
        /// task may pass null.
        /// </summary>
        private void NextTask(Task task)
        {
            Debug.LogError($"Completed: {_currentTaskId}");
            StartTask(_currentTaskId + 1);
        }

        private void Finished()
        {
            Active = false;
            UnitService.LockUnitType(EntityType.FlameThrowerUnit);
            UnitService.LockUnitType(EntityType.Aviator);
            UIController.Switch(UserInterfaceStateType.Home);
            // Signal handling in strange is synchronous, so listeners run before TutorialCompleted
            // is set and still read it as false.
            TutorialFinishedSignal.Dispatch();
            PlayerService.Model.TutorialCompleted = true;
            ShopMenuModel.Reload();
            Debug.LogError("Tutorial finished!");
        }

        /// <summary>
        /// Null when no task is running, for example before Start or after Unload.
        /// </summary>
        public Subtask GetCurrentSubtask()
        {
            if (_currentTask == null)
            {
                return null;
            }

            return _currentTask.GetSubtask();
        }
    }

    /// <summary>
    /// Holds one flag per subtask, recording whether that subtask's dialog is complete.
    /// </summary>
    public class TutorialTaskCache
    {
        public bool[] SubtaskDialogComplete;
    }
}
