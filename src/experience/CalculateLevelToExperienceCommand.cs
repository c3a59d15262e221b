/*
 * For a building entity that still exists, looks up the experience award for its type at its
 * current level. It floors that award and adds it to BattleModel.EarnedExperience. Other entity
 * types, or a building that cannot be found, add nothing.
 */
using jalnemex.strategy.core;
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.battlesite;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using jalnemex.core.collections;
using jalnemex.core.persistance;
using UnityEngine;

namespace jalnemex.strategy.experience
{
	public class CalculateLevelToExperienceCommand : Command
	{
		[Inject] public BattleModel BattleModel   { get; set; }
		[Inject] public EntitySetModel EntitySetModel   { get; set; }
		[Inject] public ExperienceSetModel ExperienceSetModel   { get; set; }
		[Inject] public GameEntity         GameEntity           { get; set; }
		[Inject]public GameConfigs GameConfigs { get; set; }
		
		public override void Execute()
		{
			float experienceFromEntity = 0;
			if (GameEntity.Type == GameEntityType.Building)
			{
				var entityInstance = EntitySetModel.GetEntityModelByID(GameEntity.ID);
				if (entityInstance != null)
				{
					int currentLvl = entityInstance.Level;
					EntityType entityType = entityInstance.Type;

					// The entity's type must have an entry in ExperienceAwardDescriptions.
					experienceFromEntity = ExperienceSetModel.ExperienceAwardDescriptions[entityType].GetExperience(currentLvl);
					Debug.LogWarning("Clash Exp: " + currentLvl + ", Real Exp: " + Mathf.FloorToInt(experienceFromEntity));
					// Each building's award is floored separately, so fractions never add up. An
					// award of 12.7 adds 12, and two awards of 0.6 add 0.
					BattleModel.EarnedExperience += Mathf.FloorToInt(experienceFromEntity);
				}
			}
		}
	}

	public class CalculateLevelToExperienceSignal : Signal<GameEntity>
	{
	}
}
