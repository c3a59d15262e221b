/*
 * Keeps the collect button's currency icon in step with the selected entity's collector. It
 * refreshes on registration and again on every ProducedAmountChangedSignal, ignoring the signal's
 * amount because the state is re-read from the models. The listener is added in OnRegister and
 * removed in OnRemove, so the mediator reacts only while registered. A selected entity that is not
 * a collector, or no selection at all, leaves the icon unchanged.
 */
using jalnemex.strategy.currency;
using jalnemex.strategy.entity.storage;

namespace jalnemex.strategy.scene.userInterface
{
    using jalnemex.strategy.entity;
    using jalnemex.strategy.entity.collector;
    using jalnemex.strategy.sound;
    using global::strange.extensions.mediation.api;
    using global::strange.extensions.mediation.impl;
    using UnityEngine;
    using UnityEngine.Events;
    public class CollectMenuButtonMediator : Mediator
    {
        [Inject]
        public CollectMenuButtonView View { get; set; }

        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public EntityService EntityService { get; set; }
    
        [Inject]
        public CollectorSetModel CollectorSetModel { get; set; }

        [Inject]
        public CurrencySetModel CurrencySetModel { get; set; }

        [Inject] 
        public StorageSetModel StorageSetModel { get; set; }
        
        [Inject]
        public ProducedAmountChangedSignal ProducedAmountChangedSignal { get; set; }

        public override void OnRegister()
        {
            ProducedAmountChangedSignal.AddListener(HandleProducedAmountChangedSignal);
            InitializeButton();
        }

        public override void OnRemove()
        {
            ProducedAmountChangedSignal.RemoveListener(HandleProducedAmountChangedSignal);
        }

        private void HandleProducedAmountChangedSignal(int amount)
        {
            InitializeButton();
        }

        private void InitializeButton()
        {
            var entityMutableModel = EntityService.GetSelectedInstance();
            if (entityMutableModel != null)
            {
                var collectorMutableModel = CollectorSetModel.IsACollector(entityMutableModel.ID) ? CollectorSetModel.GetCollectorModel(entityMutableModel.ID) : null;
                if (collectorMutableModel != null)
                {
                    // Collecting counts as possible only when Amount is above 0 and
                    // StorageSetModel does not report all storage of this currency full. The
                    // second GetIcon argument is the inverse, so Amount 0 passes true.
                    var canCollect = collectorMutableModel.Amount > 0 && !StorageSetModel.IsAllCurrencyStorageFull(collectorMutableModel.CurrencyType, EntitySetModel.EntityInstances);
                    var icon = CurrencySetModel.GetIcon(collectorMutableModel.CurrencyType, !canCollect);
                    View.SetCurrencyIcon(icon);
                }
            }
        }
    }
}
