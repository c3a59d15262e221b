/*
 * Shared training center settings: entity types, train dialog per type, and housing space
 * multiplier.
 */
using System.Collections.Generic;

namespace jalnemex.strategy.entity.trainingCenter
{
	public class TrainingCenterModel
	{
		public List<EntityType> EntityTypes;
		public Dictionary<EntityType, DialogType> EntityTypeToTrainDialogType;
		public float HousingSpaceMultiplier;

		public TrainingCenterModel()
		{
		}
	}
}
