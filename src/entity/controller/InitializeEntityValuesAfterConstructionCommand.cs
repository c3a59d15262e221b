/*
 * Sets up a newly constructed entity. A builders dock may add a builder, and a collector with a
 * construction contract gets its collection start time.
 */
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.entity.count;
using jalnemex.strategy.services;
using jalnemex.strategy.entity.collector;

namespace jalnemex.strategy.entity.controller
{
	public class InitializeEntityValuesAfterConstructionCommand : Command
	{
		[Inject]
		public EntitySetModel EntitySetModel{ get; set; }

		[Inject]
		public CollectorSetModel CollectorSetModel{ get; set; }

		[Inject]
		public EntityCountSetModel EntityCountSetModel{ get; set; }

		[Inject]
		public jalnemex.strategy.services.ContractService ContractService{ get; set; }

		[Inject]
		public int EntityID{ get; set; }

		[Inject]
		public jalnemex.strategy.services.BuilderService BuilderService{ get; set; }

		public override void Execute ()
		{
			EntityMutableModel newEntityModel = EntitySetModel.GetEntityModelByID (EntityID);

			EntityType entityType = newEntityModel.Type;

			if (entityType == EntityType.BuildersDock) {

				EntityCountImmutableModel buildersDockEntityDescription = EntityCountSetModel.GetEntityCountDescription (EntityType.BuildersDock);

				// The builder cap is the level-0 cumulative count from the dock's count
				// description; with a cap of 2 and 2 builders already owned, none is created.
				int numberOfBuildersAllowedToBeOwned = buildersDockEntityDescription.GetCumulativeEntityCount (0);

				if (BuilderService.GetTotalBuilderCount () < numberOfBuildersAllowedToBeOwned) {
					BuilderService.CreateBuilder (EntityID);
				}
			}

			var constructionContract = ContractService.GetFirstContractForEntity (EntityID, null);

			if (constructionContract != null && CollectorSetModel.EntityTypes.Contains (entityType)) {

				var collectorModel = CollectorSetModel.GetCollectorModel (EntityID);

				if (collectorModel != null) {
					// Collection starts at the contract's end time if that has passed, and at now
					// otherwise: a contract that ended an hour ago backdates the timestamp by an
					// hour, while a future end time clamps to now.
					collectorModel.CollectionTimestamp = constructionContract.EndTime >= System.DateTime.Now ? System.DateTime.Now : constructionContract.EndTime;
				}
			}
		}
	}
}
