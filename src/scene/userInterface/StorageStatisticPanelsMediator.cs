/*
 * Fills the storage statistic panels once, on registration, for the selected entity by passing its
 * type, level and ID to the inherited SetInfoViewData. With no selection, the view is left
 * untouched.
 */
namespace jalnemex.strategy.scene.userInterface
{
    using global::strange.extensions.mediation.api;
    using global::strange.extensions.mediation.impl;

    public class StorageStatisticPanelsMediator : BaseStatisticPanelMediator
    {
        [Inject]
        public StorageStatisticPanelsView View { get; set; }

        public StorageStatisticPanelsMediator() { }

        public override void OnRegister()
        {
            var instance = EntityService.GetSelectedInstance();
            if (instance == null) 
                return;

            SetInfoViewData(instance.Type, instance.Level, View, instance.ID);
        }
    }
}
