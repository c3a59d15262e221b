/*
 * Strange command whose entity ID, entity state and training center model are supplied by
 * injection before Execute runs.
 */
using jalnemex.strategy.entity.trainingCenter;
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity.controller
{
	public class EntityEnteredStateCommand : Command
	{
		[Inject]
		public int EntityID { get; set; }

		[Inject]
		public EntityStateType EntityStateType { get; set; }

		[Inject]
		public TrainingCenterModel TrainingCenterModel { get; set; }

		public override void Execute ()
		{
		}
	}
}
