/*
 * Queues troop training contracts for the requested entity IDs, but only when an army camp exists.
 */
using System.Collections.Generic;
using jalnemex.core.collections;
using jalnemex.strategy.currency;
using jalnemex.strategy.services;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.entity.trainingCenter
{
	public class QueueArmyEntityRequestCommand : Command
	{
		[Inject]
		public List<int> EntityIDs { get; set; }

		[Inject]
		public EntitySetModel EntitySetModel { get; set; }

		[Inject]
		public ContractService ContractService { get; set; }

		public QueueArmyEntityRequestCommand() {}

		public override void Execute()
		{
			if (!EntitySetModel.GetIfEntityWithTypeExists(EntityType.ArmyCamp))
			{
				Debug.LogWarning("NO ARMY CAMP");
				return;
			}

			// The loop treats validAtIndex, set by CanCreateTroopContract, as a count of leading
			// IDs. The command proceeds when the call returns true or that count is above zero.
			// For example, five IDs with validAtIndex 3 queue only the first three.
			var validAtIndex = 0;
			if (ContractService.CanCreateTroopContract(EntityIDs, ref validAtIndex) || validAtIndex != 0)
			{
				for (int i = 0; i < validAtIndex; i++)
				{
					var entityID = EntityIDs[i]; 
					var contract = ContractService.CreateTroopContract(entityID);
					ContractService.CreateContract(contract);
				}
			}
		}
	}
}
