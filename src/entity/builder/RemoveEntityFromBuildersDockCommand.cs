/*
 * Releases the builder tied to an entity's first builder contract, then saves the entity set and
 * refreshes the entity's selection. When a builder is found, its contract id is zeroed and
 * BuilderFreedSignal fires. If that contract's end time is still in the future,
 * StartPendingEntityWorkSignal fires as well. Saving and the refresh run whether or not a builder
 * was found.
 */
using System;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.entity.controller;
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity.builder
{
    public class RemoveEntityFromBuildersDockCommand : Command
    {
		[Inject]
		public EntitySetModel EntitySetModel { get; set; }

		[Inject]
		public EntityService EntityService { get; set; }

		[Inject]
		public jalnemex.strategy.entity.obstacle.ObstacleSetModel ObstacleSetModel { get; set; }

		[Inject]
		public int EntityID { get; set; }

		[Inject]
		public SaveEntitySetModelSignal SaveEntitySetModelSignal { get; set; }

		[Inject]
		public SelectEntitySignal SelectEntitySignal { get; set; }

		[Inject]
		public DeselectEntitySignal DeselectEntitySignal { get; set; }

		[Inject]
		public BuilderFreedSignal BuilderFreedSignal { get; set; }

		[Inject]
		public jalnemex.strategy.services.ContractService ContractService { get; set; }

		[Inject]
		public jalnemex.strategy.services.BuilderService BuilderService { get; set; }

		[Inject]
		public StartPendingEntityWorkSignal StartPendingEntityWorkSignal { get; set; }

		public override void Execute()
		{
			Contract foundContract = ContractService.GetFirstBuilderContractForEntity(EntityID);

			// The lookup receives foundContract even when it is null; the end-time check below
			// guards against null.
			jalnemex.strategy.army.UnitRuntimeData foundHouseOfWar = BuilderService.GetBuilderAttachedToContract(foundContract);
			if (foundHouseOfWar != null)
			{
				foundHouseOfWar.ContractId = 0;
				BuilderFreedSignal.Dispatch();

				if (foundContract != null && foundContract.EndTime > DateTime.Now)
				{
					StartPendingEntityWorkSignal.Dispatch();
				}
			}

			SaveData();

			UpdateEntityMenuButtons();
		}

		private void SaveData()
		{
			SaveEntitySetModelSignal.Dispatch();
		}

		private void UpdateEntityMenuButtons()
		{
			// For a selected, non-obstacle entity this dispatches deselect and then select, so
			// selection handlers run again on the updated state. Unselected entities, obstacles
			// and unknown IDs are left alone.
			EntityMutableModel foundEntityModel = EntitySetModel.GetEntityModelByID(EntityID);

			//Don't Update for obstacles
			if (foundEntityModel != null && !ObstacleSetModel.EntityTypes.Contains(foundEntityModel.Type))
			{
				if (EntityService.IsSelected(EntityID))
				{
					DeselectEntitySignal.Dispatch(EntityID);
					SelectEntitySignal.Dispatch(EntityID);
				}
			}
		}
    }
}
