/*
 * Sets up the boost button for the first training-center entity. With no such entity, or if
 * boosting is not possible on its type, the button is hidden. Otherwise it shows the boost cost
 * for the entity's level, then either starts the countdown when the entity is already boosting or
 * shows the cost panel. A click selects that entity for boosting and opens the boost screen, and
 * each boost signal for a training center restarts the countdown.
 */
using jalnemex.core.collections;
using jalnemex.strategy.config;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.boost;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
	public class TrainBoostButtonMediator : Mediator
	{
		[Inject] public TrainBoostButtonView View { get; set; }
		[Inject] public EntitySetModel EntitySetModel { get; set; }
		[Inject] public BoostService BoostService { get; set; }
		[Inject] public TimeViewExtension TimeViewExtension { get; set; }
		[Inject] public UIControllerNew UIController { get; set; }
		[Inject] public EntityBoostedSignal EntityBoostedSignal { get; set; }
		[Inject] public SelectEntityForBoostSignal SelectEntityForBoostSignal { get; set; }
		[Inject] public CurrencySetModel CurrencySetModel { get; set; }

		public override void OnRegister()
		{
			View.BoostButtonClicked += HandleBoostButtonClicked;
			EntityBoostedSignal.AddListener(HandleEntityBoostedSignal);
			
			EntityMutableModel entityModel = EntitySetModel.GetFirstEntityModelByType(EntityType.TrainingCenter);

			if (entityModel != null)
			{
				if (BoostService.BoostPossibleOnBuilding(entityModel.Type))
				{
					EntityBoostConfig boostConfig = BoostService.GetEntityBoostDescription(entityModel.Type);

					// The cost is looked up by the entity's level, so each upgrade level can have
					// its own price.
					View.SetBoostCost(boostConfig.Cost.TryGet(entityModel.Level), 
						CurrencySetModel.GetIcon(boostConfig.CurrencyType, false));

					if (entityModel.EntityState == EntityStateType.Boosting)
					{
						InitializeBoostTimer(entityModel.ID, entityModel.Type);
					}
					else
					{
						View.SetCostPanelActive(true);
					}
				}
				else
				{
					View.SetBoostLocked(true);
				}
			}
			else
			{
				View.SetBoostLocked(true);
			}
		}

		public override void OnRemove()
		{
			View.BoostButtonClicked -= HandleBoostButtonClicked;
			EntityBoostedSignal.RemoveListener(HandleEntityBoostedSignal);
		}
		
		private void HandleBoostButtonClicked()
		{
			// Looks the training center up again at click time rather than keeping the instance
			// found during registration.
			EntityMutableModel entityModel = EntitySetModel.GetFirstEntityModelByType(EntityType.TrainingCenter);
			SelectEntityForBoostSignal.Dispatch(entityModel.ID);
				
			UIController.Show(UserInterfaceStateType.EntityBoost);
		}

		private void HandleEntityBoostedSignal(int entityID)
		{
			EntityMutableModel entityModel = EntitySetModel.GetEntityModelByID(entityID);

			// Boost signals for other entities are ignored, so other buildings cannot start this
			// button's timer.
			if (entityModel != null && entityModel.Type == EntityType.TrainingCenter)
			{
				InitializeBoostTimer(entityID, entityModel.Type);
			}
		}

		private void InitializeBoostTimer(int entityID, EntityType entityType)
		{
			PlayerProductionBoost boost = BoostService.GetRecentBoostModelByID(entityID);

			if (boost != null)
			{
				EntityBoostConfig boostConfig = BoostService.GetEntityBoostDescription(entityType);

				if (boostConfig != null)
				{
					float boostLeft = BoostService.GetBoostTimeLeftSeconds(boost, boostConfig.TimeDuration);

					// The countdown starts only while boost time remains; an expired boost leaves
					// the button as it is.
					if (boostLeft > 0.0f)
					{
						View.SetBoostTimeLeft(boostLeft, TimeViewExtension);
						View.SetCostPanelActive(false);
					}
				}
			}
		}
	}
}
