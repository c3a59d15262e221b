/*
 * Sets up the boost-all button for the selected entity when it registers. It takes the boost
 * description for the entity's type and asks BoostService for the combined boost cost, given that
 * type and EntitySetModel's instance list. It shows that cost with the icon of the description's
 * currency. With no selected entity, nothing is changed.
 */
namespace jalnemex.strategy.scene.userInterface
{
    using jalnemex.strategy.entity;
    using jalnemex.strategy.entity.boost;
    using jalnemex.strategy.sound;
    using global::strange.extensions.mediation.api;
    using global::strange.extensions.mediation.impl;
    using UnityEngine.Events;

    public class BoostAllMenuButtonMediator : Mediator
    {
        [Inject]
        public BoostAllMenuButtonView View { get; set; }

        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public EntityService EntityService { get; set; }

        [Inject]
        public BoostService BoostService { get; set; }

        [Inject]
        public jalnemex.strategy.currency.CurrencySetModel CurrencySetModel { get; set; }

        public override void OnRegister()
        {
            var entityModel = EntityService.GetSelectedInstance();
            if (entityModel != null)
            {
                var entityBoostModel = BoostService.GetEntityBoostDescription(entityModel.Type);
                EntityType entityType = entityModel.Type;
                int numEntityType = EntitySetModel.GetEntityInstanceCountByTypeAndState(entityType, EntityStateType.Idle);

                // set cost
                View.SetBoostCost(BoostService.GetCombinedBoostCosts(entityType, EntitySetModel.EntityInstances), CurrencySetModel.GetIcon(entityBoostModel.CurrencyType));
                // The button shows only when more than one instance of this type is idle: two idle
                // instances show it, and one hides it.
                View.UpdateBoostAllButtonVisibility(numEntityType > 1);
            }
        }
    }
}
