/*
 * Selects one entity: stores its ID as the selected entity, plays its type's selection sound and
 * dispatches entitySelectedSignal, in that order.
 */
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using jalnemex.strategy.services;
using jalnemex.strategy.entity.collector;
using jalnemex.strategy.sound;

using System;

namespace jalnemex.strategy.entity
{
	public class SelectEntityCommand : Command
	{
		[Inject]
		public EntitySetModel EntitySetModel{ get; set; }

		[Inject]
		public int entityID{ get; set; }

		[Inject]
		public EntitySelectedSignal entitySelectedSignal{ get; set; }

		[Inject]
		public PlayBuildingSoundSignal PlayBuildingSoundSignal{ get; set; }

		public override void Execute ()
		{
			// Negative IDs and disabled selection are ignored, so an ID of -1 does nothing.
			if (entityID > -1 && EntitySetModel.EntitySelectionEnabled) {
				EntitySetModel.SelectedEntityID = entityID;

				PlayBuildingSoundSignal.Dispatch (EntitySetModel.GetEntityModelByID (entityID).Type, BuildingSoundType.OnSelection);

				entitySelectedSignal.Dispatch (entityID);
			}
		}
	}
}
