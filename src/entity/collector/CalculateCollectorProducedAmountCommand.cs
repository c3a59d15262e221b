using System;
using jalnemex.core.collections;
using jalnemex.strategy.ai;
using jalnemex.strategy.core;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.entity.collector
{
    /// <summary>
    /// Banks what a collector has produced so far at its current rate and restarts its clock, so a
    /// change of rate (VIP, boost, research) only applies from now on. The banked amount is capped
    /// at the collector's capacity.
    /// </summary>
    public class CalculateCollectorProducedAmountCommand : Command
    {
        [Inject]
        public int BuildingID { get; set; }

        [Inject]
        public CollectorService CollectorService { get; set; }

        [Inject]
        public GameEntityService GameEntityService { get; set; }

        public override void Execute()
        {
            Calculate(CollectorService, GameEntityService, CollectorService.GetCollectorModel(BuildingID));
        }

        /// <summary>
        /// Buildings without a collector or a collector config are left alone.
        /// </summary>
        internal static void Calculate(CollectorService collectorService, GameEntityService gameEntityService, CollectorMutableModel model)
        {
            var config = model == null ? null : collectorService.GetConfigEntry(model.BuildingID);
            if (config == null)
            {
                return;
            }

            var capacity = config.Capacity.TryGet(gameEntityService.GetLevel(GameEntity.Building(model.BuildingID)));
            model.ProducedAmount = Mathf.Min(collectorService.GetProducedAmount(model).Amount, capacity);
            model.CollectionTimestamp = DateTime.Now;
        }
    }
}
