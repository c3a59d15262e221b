using System;
using System.Collections.Generic;
using Assets.Scripts.serialization.universal;
using jalnemex.strategy.player;
using LitJson;

namespace jalnemex.strategy.missions
{
    /// <summary>
    /// An exploration subcategory (Daily, Special or Vip). Its JSON tasks are a pool from which
    /// GenerateTasks draws the batch shown until the next daily reset, kept in the player's
    /// exploration cache. One exploration runs at a time as ActiveTask; when its time is up it
    /// becomes collectable.
    /// </summary>
    public class ExplorationTaskSubcategory : TaskSubcategory
    {
        public List<Task> ActiveTasks = new List<Task>();

        /// <summary>
        /// While the daily reset is not yet due, the batch is rebuilt from the cache, with the
        /// started and finished explorations as they were; otherwise count tasks are drawn anew
        /// without repeats and the cache is replaced.
        /// </summary>
        public void GenerateTasks(int count)
        {
            ActiveTask = null;
            ActiveTasks.Clear();

            var cache = Context.Quests.GetCache(Id);
            if (Context.Quests.TimeUntilDailyReset.TotalSeconds > 0 && cache != null)
            {
                RestoreTasks(cache);
                return;
            }

            cache = new List<ExploreTaskCache>();
            var pool = new List<JsonData>(Tasks);
            for (int i = 0; i < count && pool.Count > 0; i++)
            {
                int index = UnityEngine.Random.Range(0, pool.Count);
                var task = CreateTask(pool[index]);
                pool.RemoveAt(index);

                task.ExplorationId = Guid.NewGuid().ToString();
                cache.Add(new ExploreTaskCache { Id = task.Id, ExplorationId = task.ExplorationId, Duration = task.Duration });
            }

            Context.Quests.SetCache(Id, cache);
        }

        private void RestoreTasks(List<ExploreTaskCache> cache)
        {
            for (int i = 0; i < cache.Count; i++)
            {
                var item = cache[i];
                var json = Tasks.Find(x => x["id"].TryString() == item.Id);
                if (json == null)
                    continue;

                var task = CreateTask(json);
                task.ExplorationId = item.ExplorationId;
                task.Duration = item.Duration;
                task.EndTime = item.EndTime;

                // A default EndTime marks an exploration that was never started.
                if (task.EndTime == new DateTime())
                    continue;

                if (task.IsCompleted())
                    task.Collectable = true;
                else
                    ActiveTask = task;
            }
        }

        private ExplorationTask CreateTask(JsonData json)
        {
            var task = (ExplorationTask)Context.TaskService.Create(json);
            task.Load(json);
            task.OnCollect = CollectTask;
            ActiveTasks.Add(task);
            return task;
        }

        /// <summary>
        /// Called when an exploration of this subcategory starts; its end time is kept in the cache.
        /// </summary>
        public void Activate(ExplorationTask task)
        {
            ActiveTask = task;

            var cache = Context.Quests.GetCache(Id);
            var item = cache.Find(x => x.ExplorationId == task.ExplorationId);
            if (item != null)
            {
                item.Duration = task.Duration;
                item.EndTime = task.EndTime;
            }
        }

        /// <summary>
        /// Runs every frame: the running exploration whose time is up ends and becomes collectable.
        /// </summary>
        public void Update()
        {
            var task = ActiveTask as ExplorationTask;
            if (task == null || !task.IsCompleted())
                return;

            ActiveTask = null;
            task.End();
            task.Collectable = true;
            Context.ExplorationTaskFinishedSignal.Dispatch(task);
        }

        /// <summary>
        /// A collected exploration leaves the batch and the cache.
        /// </summary>
        protected override void CollectTask(Task task)
        {
            ActiveTasks.Remove(task);
            Context.Quests.GetCache(Id).RemoveAll(x => x.ExplorationId == ((ExplorationTask)task).ExplorationId);

            base.CollectTask(task);
        }
    }
}
