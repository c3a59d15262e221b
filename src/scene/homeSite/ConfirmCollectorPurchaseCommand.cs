/*
 * Command that resets a known collector entity's collection. It stamps the collection time with
 * local DateTime.Now and zeroes the produced amount. It then requests the transition to the empty
 * state and dispatches the save signal for the collector set. An entity ID with no collector
 * instance does nothing.
 */
using strange.extensions.command.impl;
using jalnemex.strategy.entity;
using System;
using jalnemex.strategy.entity.collector;
using jalnemex.strategy.scene.battlesite;
using UnityEngine;

namespace jalnemex.strategy.scene.homesite
{

	public class ConfirmCollectorPurchaseCommand : Command
    {
        [Inject]
        public int EntityID { get; set; }
        [Inject]
        public CollectorSetModel CollectorSetModel { get; set; }
        [Inject]
        public SaveCollectorSetModelSignal SaveCollectorSetModelSignal { get; set; }
		[Inject]
		public ExecuteCollectorStateTransitionSignal ExecuteCollectorStateTransitionSignal { get; set; }

		public override void Execute()
        {
            if(CollectorSetModel.Instances.ContainsKey(EntityID))
            {
                var model = CollectorSetModel.Instances[EntityID];
				model.CollectionTimestamp = DateTime.Now;
                model.ProducedAmount = 0;
				ExecuteCollectorStateTransitionSignal.Dispatch(EntityID, CollectorCommandType.ToEmpty);

                SaveCollectorSetModelSignal.Dispatch();
            }
        }
    }
}
