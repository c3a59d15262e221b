/*
 * Offloads one collector, given its entity ID, into the player's currency storage. It first brings
 * the produced amount up to date from the level's rate, raised by research and by the boost
 * multiplier while boosting, and caps it at capacity. If there is something to offload and storage
 * has room, it stores either everything or only what fits and keeps the rest in the collector. It
 * then moves the collector's state to match and sends sound, animation and telemetry before asking
 * for a save. Entities that are not idle or boosting, or that have no description, are left alone.
 */
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.boost;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.entity.storage;
using jalnemex.strategy.services;
using jalnemex.strategy.sound;
using jalnemex.strategy.telemetry;
using jalnemex.strategy.animation;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.entity.collector
{
    public class OffloadCollectorCommand : Command
    {
        [Inject]
        public CurrencySetModel CurrencyModel { get; set; }

        [Inject]
        public EntityService EntityService { get; set; }

        [Inject]
        public EntityBoostSetModel EntityBoostSetModel { get; set; }

        [Inject]
        public CollectorSetModel CollectorSetModel { get; set; }

        [Inject]
        public StorageSetModel StorageSetModel { get; set; }

        [Inject]
        public ResearchService ResearchService { get; set; }

        [Inject]
        public SaveCollectorSetModelSignal SaveCollectorSetModelSignal { get; set; }

        [Inject]
        public StoreCurrencySignal StoreCurrencySignal { get; set; }

        [Inject]
        public ExecuteCollectorStateTransitionSignal ExecuteCollectorStateTransitionSignal { get; set; }

        [Inject]
        public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }

        [Inject]
        public EntityCurrencyAnimationSignal EntityCurrencyAnimationSignal { get; set; }

        [Inject]
        public CollectorOffloadedSignal CollectorOffloadedSignal { get; set; }

        [Inject]
        public Telemetry Telemetry { get; set; }

        [Inject]
        public int EntityID { get; set; }

        public override void Execute()
        {
            // IDs that are not collectors do nothing.
            if (this.CollectorSetModel.Instances.ContainsKey(EntityID))
            {
                CollectorMutableModel collectorModel = this.CollectorSetModel.GetCollectorModel(EntityID);
                EntityMutableModel entityModel = this.EntityService.GetInstance(EntityID);
                CurrencyType currencyType = collectorModel.CurrencyType;
                // The description is looked up by currency, not by entity type.
                CollectorImmutableModel collectorDescription = this.CollectorSetModel.GetCollectorDescription(currencyType);

                if (collectorDescription != null)
                {
                    // Building or upgrading entities are skipped, so their production is neither
                    // updated nor collected.
                    if (entityModel.EntityState == EntityStateType.Idle || entityModel.EntityState == EntityStateType.Boosting)
                    {
                        var level = entityModel.Level;
                        int capacity = collectorDescription.GetCapacity(level);
                        // The level's base rate goes through research bonuses first, and a boost
                        // then multiplies the result. For example, a researched rate of 10 with a
                        // boost rate of 2 gives 20.
                        float productionRate = this.ResearchService.GetIncreasedProductionRate(collectorDescription.GetProductionRate(level), currencyType);
                        if (entityModel.EntityState == EntityStateType.Boosting)
                        {
                            EntityBoostImmutableModel boostDescription = EntityBoostSetModel.GetEntityBoostDescription(entityModel.Type);
                            productionRate *= this.ResearchService.GetIncreasedBoostRate(boostDescription.Multiplier);
                        }
                        int producedAmount = collectorModel.ProducedAmount;
                        // The stored amount plus the newly produced amount is capped at capacity,
                        // so 80 + 50 with capacity 100 gives 100.
                        producedAmount += collectorModel.GetProducedAmount(productionRate, capacity);
                        producedAmount = Mathf.Min(producedAmount, capacity);
                        collectorModel.ProducedAmount = producedAmount;
                        // Without a currency instance of this type nothing is offloaded and the
                        // timestamp is not reset.
                        if (producedAmount > 0 && CurrencyModel.CurrencyInstances.ContainsKey(currencyType))
                        {
                            // The production just added to ProducedAmount is counted from now on,
                            // also when the storage is full, so it is not added again.
                            collectorModel.CollectionTimestamp = System.DateTime.Now;
                            // The combined capacity of all storages for this currency is compared
                            // with the player's current amount.
                            int currencyCapacity = StorageSetModel.GetCombinedCapacity(currencyType);
                            int currencyAmount = CurrencyModel.GetCurrencyAmount(currencyType);
                            // When storage is already at or over capacity, the collector is left
                            // unchanged apart from the recomputed ProducedAmount and timestamp.
                            if (currencyAmount < currencyCapacity)
                            {
                                //under storage capacity
                                if (currencyAmount + producedAmount <= currencyCapacity)
                                {
                                    // Everything fits, for example 300 of 1000 held plus 100
                                    // produced, so the collector is emptied.
                                    collectorModel.ProducedAmount = 0;
                                    this.CollectorOffloadedSignal.Dispatch(new OffloadedAmount() { ID = collectorModel.ID, Amount = producedAmount });

                                    //only transition state if not already empty
                                    if (collectorModel.StateType != CollectorStateType.Empty)
                                    {
                                        this.ExecuteCollectorStateTransitionSignal.Dispatch(collectorModel.ID, CollectorCommandType.ToEmpty);
                                    }

                                    //store currency amount
                                    StoreCurrencySignal.Dispatch(producedAmount, currencyType);
                                }
                                else //nearly full/full meaning reaching max capacity
                                {
                                    // Only the free space is stored. For example, 950 of 1000 held
                                    // with 100 produced stores 50 and leaves 50 in the collector.
                                    int amountToStore = currencyCapacity - currencyAmount;
                                    collectorModel.ProducedAmount -= amountToStore;
                                    // Clamps at zero so the collector never holds a negative
                                    // amount.
                                    collectorModel.ProducedAmount = Mathf.Max(collectorModel.ProducedAmount, 0);
                                    float collectionThreshold = collectorDescription.GetCollectionThreshold(level);
                                    // The leftover decides the new state. With threshold 0.5 and
                                    // capacity 100, a leftover of 60 goes above the threshold and
                                    // a leftover of 40 goes below it.
                                    bool condition = (producedAmount - amountToStore) > collectionThreshold * capacity;
                                    var transition = condition ? CollectorCommandType.ToAboveCollectableThreshold : CollectorCommandType.ToBelowCollectableThreshold;
                                    // The offloaded signal carries the amount stored, not the
                                    // amount produced.
                                    this.CollectorOffloadedSignal.Dispatch(new OffloadedAmount() { ID = collectorModel.ID, Amount = amountToStore });
                                    this.ExecuteCollectorStateTransitionSignal.Dispatch(collectorModel.ID, transition);

                                    StoreCurrencySignal.Dispatch(amountToStore, currencyType);
                                }

                                // Feedback and the save request follow either branch, but only
                                // when storage had room.
                                Telemetry.EventResourcesCollected(currencyType);
                                // Any currency other than Gold plays the water collection sound.
                                PlaySoundTypeSignal.Dispatch(currencyType == CurrencyType.Gold ? UISoundType.CollectGold : UISoundType.CollectWater);
                                EntityCurrencyAnimationSignal.Dispatch(collectorModel.ID, collectorModel.CurrencyType);

                                this.SaveCollectorSetModelSignal.Dispatch();
                            }
                        }
                    }
                }
            }
        }
    }
}
