/*
 * Removes an entity's records from the collector, storage, laboratory and obstacle models. Each
 * model is touched only when it holds the ID, so an entity lacking a component leaves that model
 * unchanged. The first three models are flushed right after removal.
 */
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using jalnemex.strategy.entity.collector;
using jalnemex.strategy.entity.storage;
using jalnemex.strategy.entity.obstacle;
using UnityEngine;

namespace jalnemex.strategy.entity
{
	public class RemoveEntityComponentsCommand : Command
	{
		[Inject]
		public CollectorSetModel CollectorSetModel{ get; set; }

		[Inject]
		public StorageSetModel StorageSetModel{ get; set; }

		[Inject]
		public ObstacleSetModel ObstacleSetModel{ get; set; }

		[Inject]
		public LaboratorySetModel LaboratorySetModel{ get; set; }

		[Inject]
		public int entityID{ get; set; }

		public override void Execute ()
		{
			Debug.LogError ("RemoveEntityComponentsCommand");

			// Membership is tested through each model's own lookup: Instances, ContainsEntityID or
			// LaboratoryInstances.
			if (CollectorSetModel.Instances.ContainsKey (entityID)) {
				CollectorSetModel.RemoveCollector (entityID);

				CollectorSetModel.FlushBuffer ();
			}

			if (StorageSetModel.ContainsEntityID (entityID)) {
				StorageSetModel.RemoveStorage (entityID);

				StorageSetModel.FlushBuffer ();
			}

			if (LaboratorySetModel.LaboratoryInstances.ContainsKey (entityID)) {
				LaboratorySetModel.RemoveArmyLaboratory (entityID);

				LaboratorySetModel.FlushBuffer ();
			}

			if (ObstacleSetModel.Instances.ContainsKey (entityID)) {
				ObstacleSetModel.RemoveObstacle (entityID);
			}
		}
	}
}
