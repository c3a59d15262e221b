/*
 * Runs a timed exploration whose length is drawn at random between the configured min and max,
 * then rounded by the cost service. Start sets the absolute end time, announces the exploration
 * and records telemetry before the base start logic runs. Speedup moves the end time earlier and
 * copies it onto every cached entry with the same ExplorationId in the task's subcategory cache.
 * Completion is a pure clock check, so nothing has to call back when time runs out.
 */
using Assets.Scripts.serialization.universal;
using jalnemex.strategy.player;
using System;
using UnityEngine;

namespace jalnemex.strategy.missions
{
    public class ExplorationTask : Task
    {
        public string ExplorationId;
        public int Min;
        public int Max;
        public int Tier = 0;

        public int Duration;
        public DateTime EndTime;

        public ExplorationTask()
        {
        }

        public override void Setup()
        {
            ExplorationId = string.Empty;

            Min = _data["min"].TryInt(0);
            Max = _data["max"].TryInt(0);
            Tier = _data["tier"].TryInt(0);

            // Unity's integer Random.Range excludes its upper bound, so min 60 and max 120 give 60
            // to 119 seconds, which RoundCost then adjusts.
            Duration = UnityEngine.Random.Range(Min, Max);
            Duration = Context.CostService.RoundCost(Duration);
            EndTime = new DateTime();
        }

        public override void Register()
        {
		}

        public override void Start(bool auto = false)
        {
            // The extra second pairs with the under-one-second test in IsCompleted, so the task
            // reads complete about Duration seconds after starting.
            EndTime = DateTime.Now.AddSeconds(Duration + 1);
			Context.StartExplorationSignal.Dispatch(this);

			Context.Telemetry.DailyStarted(Id, Context.Quests.GetTabQuestType());

            base.Start(auto);
        }

        public void Speedup(float tokenTime)
        {
            EndTime = EndTime.Subtract(TimeSpan.FromSeconds(tokenTime));

            var name = _data["subcategory"].ToString();
            var cache = Context.Quests.GetCache(name);

            // Cached entries carry their own EndTime, so each match is updated here to keep it in
            // step with this task.
            for (int i = 0; i < cache.Count; i++)
            {
                var item = cache[i];

                if (item.ExplorationId == ExplorationId)
                {
                    item.EndTime = EndTime;
                }
            }
        }

        public override void Unregister()
        {
		}

        public override bool IsCompleted()
        {
            var difference = EndTime - DateTime.Now;
            return difference.TotalSeconds < 1;
        }
    }
}
