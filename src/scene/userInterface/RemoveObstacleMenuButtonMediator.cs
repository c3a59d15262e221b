/*
 * Shows the remove button for a selected obstacle. While the obstacle is idle it shows the removal
 * price, colored by whether the player can afford it. In any other state it shows a cancel label.
 * The initial state comes from whether the entity has a contract, and later states arrive through
 * ObstacleEnteredStateSignal.
 */
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.obstacle;
using jalnemex.strategy.localization;
using jalnemex.strategy.services;
using strange.extensions.mediation.impl;
using System;

namespace jalnemex.strategy.scene.userInterface
{
	public class RemoveObstacleMenuButtonMediator : Mediator
	{
		[Inject]
		public RemoveObstacleMenuButtonView View { get; set; }

		[Inject]
		public ObstacleSetModel ObstacleSetModel { get; set; }

		[Inject]
		public LocalizationModel LocalizationModel { get; set; }

		[Inject]
		public EntitySetModel EntitySetModel { get; set; }

		[Inject]
		public EntityService EntityService { get; set; }

		[Inject]
		public ObstacleEnteredStateSignal ObstacleEnteredStateSignal { get; set; }

		[Inject]
		public CurrencySetModel CurrencySetModel { get; set; }

		[Inject]
		public ContractService ContractService { get; set; }

		public override void OnRegister()
		{
			var selected = EntityService.GetSelectedInstance();

			if (ObstacleSetModel.EntityTypes.Contains(selected.Type))
			{
				// Only obstacles get a button state: removing while its removal contract runs, as
				// the menu's action reads it. Other entities leave the view as it was built.
				SetRemoveButtonTextDependingOnState(selected.ID, ContractService.GetFirstContractForEntity(selected.ID) != null ? ObstacleStateType.Removing : ObstacleStateType.Idle);
			}

			// Subscribed after the first state is shown; OnRemove detaches it.
			ObstacleEnteredStateSignal.AddListener(HandleObstacleEnteredStateSignal);
		}

		public override void OnRemove()
		{
			ObstacleEnteredStateSignal.RemoveListener(HandleObstacleEnteredStateSignal);
		}

		public void HandleObstacleEnteredStateSignal(int entityID, ObstacleStateType stateType)
		{
			// Every obstacle's state change arrives here; only the selected one's is shown.
			if (EntityService.IsSelected(entityID))
				SetRemoveButtonTextDependingOnState(entityID, stateType);
		}

		public void SetRemoveButtonTextDependingOnState(int entityID, ObstacleStateType stateType)
		{
			// Resolves the entity, then its obstacle description, then the player's balance in
			// that obstacle's removal currency.
			var mutableModel = EntitySetModel.GetEntityModelByID(entityID);
			var immutableModel = ObstacleSetModel.GetObstacleDescription(mutableModel.Type);
			int accountCurrencyAmount = CurrencySetModel.GetCurrencyAmount(immutableModel.RemovalCurrencyType);

			if (stateType == ObstacleStateType.Idle)
			{
				// The last argument decides affordability: a price of 500 with a balance of 300
				// gives false, so the price is drawn in redColor.
				View.ShowPrice(LocalizationModel.GetLocalizedValue(LocalizationTermType.Remove),
					immutableModel.RemovalPrice,
					CurrencySetModel.GetIcon(immutableModel.RemovalCurrencyType, false), 
					accountCurrencyAmount >= immutableModel.RemovalPrice);
			}
			else
			{
				// Every non-Idle state, not only Removing, shows the cancel label.
				View.ShowCancel(LocalizationModel.GetLocalizedValue(LocalizationTermType.Cancel));
			}
		}
	}
}
