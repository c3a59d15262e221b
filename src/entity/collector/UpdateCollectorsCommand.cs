/*
 * Refreshes the displayed amount and state of every collector once per dispatch. For each
 * collector whose entity is idle or boosting, it recomputes the produced amount the same way an
 * offload does, capped at capacity, without changing ProducedAmount or the timestamp. The result
 * goes into Amount, with a change signal only when the value differs. Three checks then move the
 * state forward through Empty, below threshold, above threshold and full, and a selected collector
 * gets no transition.
 */
using jalnemex.strategy.entity.boost;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.services;
using jalnemex.strategy.sound;
using UnityEngine;
using strange.extensions.command.impl;
using System.Collections.Generic;

namespace jalnemex.strategy.entity.collector
{
	public class UpdateCollectorsCommand : Command
	{
		[Inject]
		public EntityBoostSetModel EntityBoostSetModel { get; set; }

		[Inject]
		public CollectorSetModel CollectorSetModel { get; set; }

		[Inject]
		public EntitySetModel EntitySetModel { get; set; }

		[Inject]
		public EntityService EntityService { get; set; }

		[Inject]
		public ProducedAmountChangedSignal ProducedAmountChangedSignal { get; set; }

        [Inject]
        public ResearchService ResearchService { get; set; }

        [Inject]
        public ExecuteCollectorStateTransitionSignal ExecuteCollectorStateTransitionSignal { get; set; }

        public override void Execute()
		{
            CollectorMutableModel collectorModel;
            CollectorImmutableModel collectorDescription;
            int level;
            int capacity;
            float productionRate;
            int producedAmount;
            float thresholdPercentage;
            float requiredPercentage;
            foreach (KeyValuePair<int, CollectorMutableModel> pair in this.CollectorSetModel.Instances)
            {
                collectorModel = pair.Value;
                if (this.EntitySetModel.GetEntityModelByID(collectorModel.ID).EntityState == EntityStateType.Idle || this.EntitySetModel.GetEntityModelByID(collectorModel.ID).EntityState == EntityStateType.Boosting)
				{
					collectorDescription = this.CollectorSetModel.GetCollectorDescription(collectorModel.CurrencyType);
					// Level and boost come from the entity model, while rates and thresholds come
					// from the description for the collector's currency.
					level = this.EntitySetModel.EntityInstances[collectorModel.ID].Level;
                    capacity = collectorDescription.GetCapacity(level);
                    productionRate = this.ResearchService.GetIncreasedProductionRate(collectorDescription.GetProductionRate(level), collectorModel.CurrencyType);

					if (this.EntitySetModel.EntityInstances[collectorModel.ID].EntityState == EntityStateType.Boosting)
					{
						EntityBoostImmutableModel boostDescription = EntityBoostSetModel.GetEntityBoostDescription(this.EntitySetModel.EntityInstances[collectorModel.ID].Type);
						productionRate *= this.ResearchService.GetIncreasedBoostRate(boostDescription.Multiplier);
					}

                    producedAmount = collectorModel.ProducedAmount;
					producedAmount += collectorModel.GetProducedAmount(productionRate, capacity);
					// For example, a stored 30 plus 15 new with capacity 40 shows 40.
					producedAmount = Mathf.Min(producedAmount, capacity);

                    thresholdPercentage = collectorDescription.GetCollectionThreshold(level);
                    // The threshold is a fraction of capacity, so 0.25 with capacity 200 means 50
                    // must be produced to pass it.
                    requiredPercentage = thresholdPercentage * capacity;

					// Comparing first avoids a change signal on every pass when the amount stays
					// the same.
					if (collectorModel.Amount != producedAmount)
					{
						collectorModel.Amount = producedAmount;
						this.ProducedAmountChangedSignal.Dispatch(collectorModel.ID);
					}

					if (!this.EntityService.IsSelected(collectorModel.ID))
					{
						// Each check needs the state it moves from, so a collector already above
						// the threshold moves on only when it is exactly full.
						if (collectorModel.StateType == CollectorStateType.Empty && producedAmount > 0)
						{
							/// EMPTY TO BELOW COLLECTION THRESHOLD
							this.ExecuteCollectorStateTransitionSignal.Dispatch(collectorModel.ID, CollectorCommandType.ToBelowCollectableThreshold);
						}

						// This also requires IsAboveCollectionThreshold to be false, so a
						// collector already marked above is not sent the command again.
						if (collectorModel.StateType == CollectorStateType.BelowCollectableThreshold && producedAmount >= requiredPercentage && collectorModel.IsAboveCollectionThreshold == false)
						{
							/// BELOW COLLECTION THRESHOLD TO ABOVE COLLECTION THRESHOLD
							this.ExecuteCollectorStateTransitionSignal.Dispatch(collectorModel.ID, CollectorCommandType.ToAboveCollectableThreshold);
						}

						if (collectorModel.StateType == CollectorStateType.AboveCollectableThreshold && producedAmount == capacity)
						{
							/// ABOVE COLLECTION THRESHOLD TO FULL
							this.ExecuteCollectorStateTransitionSignal.Dispatch(collectorModel.ID, CollectorCommandType.ToFull);
						}
						
					}
				}
			}
		}
    }
}
