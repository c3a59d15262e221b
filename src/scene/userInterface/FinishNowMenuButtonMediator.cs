/*
 * Keeps the "finish now" button for the selected entity up to date. The button is shown only while
 * the entity has a builder contract, and its price comes from the contract's remaining time. The
 * button is refreshed once on register and again on every obstacle state transition and every
 * freed builder. The price is not updated between these events.
 */
namespace jalnemex.strategy.scene.userInterface
{
	using System;
	using jalnemex.strategy.entity;
	using jalnemex.strategy.entity.builder;
	using jalnemex.strategy.entity.obstacle;
	using jalnemex.strategy.localization;
	using jalnemex.strategy.services;
	using strange.extensions.mediation.impl;
	using UnityEngine;

	public class FinishNowMenuButtonMediator : Mediator
	{
		[Inject]
		public FinishNowMenuButtonView View { get; set; }

		[Inject]
		public TimeConversionSetModel TimeConversionSetModel { get; set; }

		[Inject]
		public EntityService EntityService { get; set; }

		[Inject]
		public ExecuteObstacleStateTransitionSignal ExecuteObstacleStateTransitionSignal { get; set; }

		[Inject]
		public BuilderFreedSignal BuilderFreedSignal { get; set; }

		[Inject]
		public LocalizationModel LocalizationModel { get; set; }

		[Inject]
		public ContractService ContractService { get; set; }

		public override void OnRegister()
		{
			// Both signals trigger the same full refresh; OnRemove must detach them.
			ExecuteObstacleStateTransitionSignal.AddListener(HandleExecuteObstacleStateTransitionSignal);
			BuilderFreedSignal.AddListener(HandleBuilderFreedSignal);
			UpdateFinishNowButton();
		}

		public override void OnRemove()
		{
			ExecuteObstacleStateTransitionSignal.RemoveListener(HandleExecuteObstacleStateTransitionSignal);
			BuilderFreedSignal.RemoveListener(HandleBuilderFreedSignal);
		}

		private void HandleExecuteObstacleStateTransitionSignal(int entityID, ObstacleCommandType command)
		{
			UpdateFinishNowButton();
		}

		private void HandleBuilderFreedSignal()
		{
			UpdateFinishNowButton();
		}

		private void UpdateFinishNowButton()
		{
			// With no selection, nothing is updated and the view keeps its last state.
			EntityMutableModel mutableModel = EntityService.GetSelectedInstance();

			if (mutableModel != null)
			{
				float seconds = 0;
				var contract = ContractService.GetFirstContractForEntity(mutableModel.ID, ContractService.BuilderContractTypes);
				if (contract != null)
				{
					// Remaining time, so an EndTime 90 s from now gives 90 seconds to convert.
					seconds = (float)(contract.EndTime - DateTime.Now).TotalSeconds;
					View.SetButtonVisible(true);
				}
				else
				{
					View.SetButtonVisible(false);
				}
				// Without a contract, seconds stays 0 and the price is converted from zero time.
				int price = TimeConversionSetModel.GetCurrencyAmountFromTimeInSeconds(seconds);
				View.SetPrice(price);
				View.SetActionText(LocalizationModel.GetLocalizedValue(LocalizationTermType.Finish_nowEXCL));
			}
		}
	}
}
