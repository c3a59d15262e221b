/*
 * Applies a speed-up token to the troop training queue, and only when the target is Troops. The
 * token's seconds come from VIP free-finish seconds for the free token, or from the config time
 * otherwise. They are spent across the troop contracts in list order, finishing whole contracts
 * until the remainder only shortens one. A paid token is then taken from inventory, saved and
 * announced. The model is flagged so the target description gets refreshed.
 */
using System;
using System.Collections.Generic;
using jalnemex.core.pools;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.core;
using jalnemex.strategy.services;
using jalnemex.strategy.vip;
using UnityEngine;
using strange.extensions.command.impl;
using jalnemex.strategy.entity;
using jalnemex.strategy.telemetry;

namespace jalnemex.strategy.speedUpToken
{
	public class SpeedUpTokenActivationRequestedOnTroopsCommand : Command
	{
		[Inject]
		public ContractService ContractService { get; set; }

		[Inject]
		public SpeedUpTokenService SpeedUpTokenService { get; set; }

		[Inject]
		public SpeedUpTokenType SpeedUpTokenType { get; set; }

		[Inject]
		public SpeedUpTargetType SpeedUpTargetType { get; set; }
		
		[Inject]
		public SpeedUpTokenSetModel SpeedUpTokenSetModel { get; set; }

		[Inject]
		public SaveSpeedUpTokenInventorySignal SaveSpeedUpTokenInventorySignal { get; set; }

		[Inject]
		public SpeedUpTokenChangedSignal SpeedUpTokenChangedSignal { get; set; }

		[Inject]
		public VipService VipService { get; set; }
		
		[Inject]
		public Telemetry Telemetry { get; set; }

		public override void Execute()
		{
			if (SpeedUpTargetType == SpeedUpTargetType.Troops)
			{
				List<Contract> contracts = ListPool<Contract>.Allocate();
				float totalTime = ContractService.GetTroopContractsTime(contracts);
				if (totalTime > 0)
				{
					int amountToActivate = SpeedUpTokenService.GetInventoryAmount(SpeedUpTokenType);
					// The free token needs no inventory; any other type needs at least one.
					if (amountToActivate > 0 || SpeedUpTokenType == SpeedUpTokenType.FreeToken)
					{
						float secondsToRemove = 0;
						if (SpeedUpTokenType == SpeedUpTokenType.FreeToken)
						{
							secondsToRemove = VipService.GetFreeFinishSeconds();
						}
						else
						{
							secondsToRemove = SpeedUpTokenService.GetDescription(SpeedUpTokenType).Time;
						}
						// Example with 300 seconds: a running contract with 120 seconds left
						// finishes, leaving 180. A following unstarted contract of 400 seconds
						// then starts running with 220 left, and the loop stops.
						for (int i = 0; i < contracts.Count && secondsToRemove > 0; i++)
						{
							Contract contract = contracts[i];
							if (contract.State == ContractState.Running || contract.State == ContractState.None)
							{
								// Running contracts count the time until EndTime; contracts in
								// state None count their full Duration.
								float timeLeft = contract.State == ContractState.Running ? (float)(contract.EndTime - DateTime.Now).TotalSeconds : contract.Duration;
								if (timeLeft > 0)
								{
									if (timeLeft <= secondsToRemove)
									{
										contract.EndTime = DateTime.Now;
										contract.State = ContractState.Finished;
										secondsToRemove -= timeLeft;
									}
									else
									{
										// A contract that is not yet running is started here with
										// its shortened end time.
										if (contract.State != ContractState.Running)
										{
											contract.State = ContractState.Running;
											contract.EndTime = DateTime.Now.AddSeconds(timeLeft - secondsToRemove);
										}
										else
										{
											contract.EndTime = contract.EndTime.Subtract(TimeSpan.FromSeconds(secondsToRemove));
										}
										secondsToRemove = 0;
									}
								}
							}
						}
						// The free token is not deducted, saved or reported to telemetry.
						if (SpeedUpTokenType != SpeedUpTokenType.FreeToken)
						{
							SpeedUpTokenSetModel.Inventory[SpeedUpTokenType]--;
							SaveSpeedUpTokenInventorySignal.Dispatch();
							SpeedUpTokenChangedSignal.Dispatch(SpeedUpTokenType);
							Telemetry.UseSpeedupToken(SpeedUpTokenType, SpeedUpTargetType);
						}
						// Set for free and paid tokens alike.
						SpeedUpTokenSetModel.ShouldRefreshTarget = true;
					}
				}
				ListPool<Contract>.Free(ref contracts);

				Debug.Log("TODO SpeedUpTokenActivationRequestedOnTroopsCommand " + SpeedUpTokenType);
			}
		}

	}
}
