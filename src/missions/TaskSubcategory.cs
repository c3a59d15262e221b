/*
 * Walks the JSON task list of one subcategory in order, with a single live Task at a time. Each
 * step ends the previous task, skips ids the quests service already marks done, creates and loads
 * the next task, and wires its done and collect callbacks. A task already collectible in the
 * player model or already complete is treated as finished without being started. Finished tasks
 * wait in TasksCollectible until collected, unless auto-collect marks them done at once. OnDone
 * fires once the index runs past the list end.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using jalnemex.strategy.player;
using LitJson;
using jalnemex.strategy.entity;
using DG.Tweening;
using Assets.Scripts.serialization.universal;
using jalnemex.strategy.scene.userInterface;

namespace jalnemex.strategy.missions
{
    public class TaskSubcategory
	{
        public MissionContext Context;
        public Action<TaskSubcategory> OnDone;

        public string Id;
        public bool AutoCollect;
        public int ActiveIndex;
        public Task ActiveTask;
        public Sprite Icon;
        public Sprite IconBackground;
        public List<JsonData> Tasks = new List<JsonData>();
        public List<Task> TasksCollectible = new List<Task>();

        public TaskSubcategory()
        {
        }

        public void Setup(MissionContext context, string id)
        {
            Context = context;
            Id = id;
        }

        public virtual void Start(bool autoCollect = false)
        {
            AutoCollect = autoCollect;

            ActiveTask = null;
            // Starting from -1 makes the first NextTask increment land on index 0.
            ActiveIndex = -1;

            NextTask();
        }

        public virtual void Add(JsonData jsonTask)
        {
            Tasks.Add(jsonTask);
        }

        private void NextTask()
        {
            if (ActiveTask != null)
            {
                ActiveTask.End();
                ActiveTask = null;
            }

            ActiveIndex++;

            // An empty Tasks list reports the subcategory done straight away.
            if (ActiveIndex >= Tasks.Count)
            {
                OnDone(this);
                return;
            }

            var jsonTask = Tasks[ActiveIndex];
            var taskId = jsonTask["id"].TryString();

            if (Context.Quests.IsTaskDone(taskId) == true)
            {
                // Each skipped task adds a recursion level, so a long run of done tasks deepens
                // the call stack.
                NextTask();
                return;
            }

            ActiveTask = Context.TaskService.Create(jsonTask);
            ActiveTask.Load(jsonTask);
            ActiveTask.OnCollect = CollectTask;
            ActiveTask.OnDone = TaskCompleted;

            // Tasks already saved as collectible, or already satisfied, skip Start and go straight
            // to completion.
            if (Context.PlayerModel.TasksCollectible.Contains(ActiveTask.Id) == true || ActiveTask.IsCompleted() == true)
            {
                TaskCompleted(ActiveTask);
                return;
            }

            ActiveTask.Start();
        }

        private void TaskCompleted(Task task)
        {
            // The Collectable flag makes a repeat completion call for the same task a no-op.
            if (task.Collectable == false)
            {
                TasksCollectible.Add(task);
                // The next task is set up before this task's id is stored or signalled, so any
                // completion or OnDone it causes runs first.
                NextTask();

                if (AutoCollect == false)
                {
                    Context.PlayerService.Model.TasksCollectible.Add(task.Id);
                    Context.TaskCompletedSignal.Dispatch(task);
                }
				else
				{ 
					// With auto-collect the task is marked done at once but still stays in
					// TasksCollectible.
					Context.Quests.TaskCompleted(task.Id);
				}

                task.Collectable = true;
            }
        }

        protected virtual void CollectTask(Task task)
        {
            // A task absent from the list still dispatches the collected signal, with null, and is
            // still removed from the player model and logged.
            var index = TasksCollectible.IndexOf(task);

            if (index > -1)
            {
                TasksCollectible.RemoveAt(index);
				Context.Quests.TaskCompleted(task.Id);
				Context.TaskCollectedSignal.Dispatch(task);
            }
			else
			{
				Context.TaskCollectedSignal.Dispatch(null);
			}

			Context.PlayerService.Model.TasksCollectible.Remove(task.Id);

			Context.Telemetry.QuestCompleted(task.Id);
		}
    }
}
