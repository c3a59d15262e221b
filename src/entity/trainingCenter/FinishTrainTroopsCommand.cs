/*
 * Speeds up each contract in the injected list by dispatching it through ContractSpeedupSignal, in
 * list order. An empty list dispatches nothing.
 */
using System.Collections.Generic;
using jalnemex.core.pools;
using jalnemex.strategy.contracts.controllers;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.currency;
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity.trainingCenter
{
	public class FinishTrainTroopsCommand : Command
	{
		[Inject]
		public List<Contract> Contracts { get; set; }

		[Inject]
		public ContractSpeedupSignal ContractSpeedupSignal { get; set; }

		public FinishTrainTroopsCommand() {}

		public override void Execute()
		{
			// Each contract goes out in its own dispatch, so listeners handle them one at a time.
			for (var i = 0; i < Contracts.Count; i++)
			{
				var contract = Contracts[i];
				ContractSpeedupSignal.Dispatch(contract);
			}
		}
	}
}
