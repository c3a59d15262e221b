/*
 * Adds a new entity of the injected type for the player to place. It deselects first, then adds a
 * selected, idle model flagged as going to be built and signals its ID and type.
 */
using UnityEngine;
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity
{
	public class AddEntityCommand : Command
	{
		[Inject]
		public EntitySetModel EntitySetModel { get; set; }

		[Inject]
		public EntityType EntityType { get; set; }

		[Inject]
		public EntityAddedSignal EntityAddedSignal { get; set; }

		[Inject]
		public DeselectSelectedEntitySignal DeselectSelectedEntitySignal { get; set; }

		public override void Execute()
		{
			Debug.Log("AddEntityCommand");

			DeselectSelectedEntitySignal.Dispatch();

			// The new ID is one above the highest ID in use, so a highest ID of 12 gives 13.
			int newEntityID = this.EntitySetModel.GetMaxEntityID() + 1;
			EntityMutableModel entityModel = new EntityMutableModel
			{
				Type = EntityType,
				ID = newEntityID,
				StateType = EntityViewStateType.Selected,
				EntityState = EntityStateType.Idle,
				IsGoingToBuild = true,
				IsBeingBuilt = true
			};

			this.EntitySetModel.AddEntity(entityModel);
			EntityAddedSignal.Dispatch(newEntityID, EntityType);
		}
	}
}
