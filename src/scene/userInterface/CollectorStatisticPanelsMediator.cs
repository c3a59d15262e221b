/*
 * Fills the collector statistic panels for the selected entity by passing its type, level and ID
 * to the inherited SetInfoViewData. It fills them on registration and refills them on each
 * ProducedAmountChangedSignal, ignoring the signal's amount and re-reading the selection.
 */
using jalnemex.strategy.entity.collector;

namespace jalnemex.strategy.scene.userInterface
{
    using global::strange.extensions.mediation.api;
    using global::strange.extensions.mediation.impl;

    public class CollectorStatisticPanelsMediator : BaseStatisticPanelMediator
    {
        [Inject]
        public CollectorStatisticPanelsView View { get; set; }
        
        [Inject]
        public ProducedAmountChangedSignal ProducedAmountChangedSignal { get; set; }

        public CollectorStatisticPanelsMediator() { }

        public override void OnRegister()
        {
            // The listener is added before the selection check, so OnRemove has a matching
            // subscription to remove even when nothing was selected.
            ProducedAmountChangedSignal.AddListener(HandleProducedAmountChangedSignal);
            
            var instance = EntityService.GetSelectedInstance();
            if (instance == null) 
                return;

            SetInfoViewData(instance.Type, instance.Level, View, instance.ID);
        }

        public override void OnRemove()
        {
            ProducedAmountChangedSignal.RemoveListener(HandleProducedAmountChangedSignal);
        }

        private void HandleProducedAmountChangedSignal(int producedAmount)
        {
            var instance = EntityService.GetSelectedInstance();
            if (instance == null) 
                return;

            SetInfoViewData(instance.Type, instance.Level, View, instance.ID);
        }
    }
}
