/*
 * Resets a collector's collection timestamp after an upgrade, then dispatches the signal to save
 * the collector set. The timestamp is the upgrade contract's end time when that is already past,
 * and now otherwise.
 */
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using jalnemex.strategy.entity.storage;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.entity.collector;
using jalnemex.strategy.entity.count;
using jalnemex.strategy.services;
using System;
using jalnemex.strategy.contracts;

namespace jalnemex.strategy.entity.controller
{
	public class InitializeEntityValuesAfterUpgradeCommand : Command
	{
		[Inject]
		public EntitySetModel EntitySetModel{ get; set; }

		[Inject]
		public jalnemex.strategy.services.ContractService ContractService{ get; set; }

		[Inject]
		public CollectorSetModel CollectorSetModel{ get; set; }

		[Inject]
		public SaveCollectorSetModelSignal SaveCollectorSetModelSignal{ get; set; }

		[Inject]
		public int EntityID{ get; set; }

		public override void Execute ()
		{
			EntityMutableModel entityModel = EntitySetModel.GetEntityModelByID (EntityID);
			EntityType entityType = entityModel.Type;
			// Without a contract, the snapshot stays at now.
			DateTime resourceCollectionSnapshotTime = DateTime.Now;

			var upgradeContract = ContractService.GetFirstContractForEntity (EntityID, null);

			if (upgradeContract != null) {
				// Work starts at the later of Created and StartTime and lasts Duration seconds.
				// Created 10:00, StartTime 10:05 and Duration 600 give an end of 10:15, which is
				// used if now is later, and now is used otherwise.
				DateTime workStartTime = upgradeContract.Created >= upgradeContract.StartTime ? upgradeContract.Created : upgradeContract.StartTime;
				DateTime workEndTime = workStartTime.AddSeconds (upgradeContract.Duration);

				resourceCollectionSnapshotTime = workEndTime >= DateTime.Now ? DateTime.Now : workEndTime;
			}

			if (CollectorSetModel.EntityTypes.Contains (entityType)) {

				CollectorMutableModel collectorModel = CollectorSetModel.GetCollectorModel (EntityID);

				collectorModel.CollectionTimestamp = resourceCollectionSnapshotTime;

				// Saving happens only for collector types; other types change nothing.
				SaveCollectorSetModelSignal.Dispatch ();
			}
		}
	}
}
