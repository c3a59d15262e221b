/*
 * Entity description fields, valued from None at 0 through TriggerRadius at 8.
 */
using System;
namespace jalnemex.strategy.scene.userInterface
{
	public enum DescriptionType
	{
		None,
		FavoriteTarget,
		FavoriteTargetMultiplier,
		DamageType,
		Targets,
		HousingSpace,
		MovementSpeed,
		Range,
		TriggerRadius
	}
}
