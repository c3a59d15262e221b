/*
 * Fills the bomb-defence statistic panels once, on registration, for the selected entity by
 * passing its type and level to the inherited SetInfoViewData. With no selection, the view is left
 * untouched.
 */
namespace jalnemex.strategy.scene.userInterface
{
    using global::strange.extensions.mediation.api;
    using global::strange.extensions.mediation.impl;

    public class BombDefenceStatisticPanelsMediator : BaseStatisticPanelMediator
    {
        [Inject]
        public BombDefenceStatisticPanelsView View { get; set; }

        public BombDefenceStatisticPanelsMediator() { }

        public override void OnRegister()
        {
            var instance = EntityService.GetSelectedInstance();
            if (instance == null)
                return;

            SetInfoViewData(instance.Type, instance.Level, View);
        }
    }
}
