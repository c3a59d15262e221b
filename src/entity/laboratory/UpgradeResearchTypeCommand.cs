/*
 * Completes one level of a research type. It raises that type's level by one, capped at the level
 * the current army laboratory unlocks. Only if the level changed does it store the last research
 * time from any ongoing research of that type, dispatch the upgraded signal and add power for the
 * new level. Unlike the troop command, it shows no alert and logs no telemetry.
 */
using jalnemex.core;
using jalnemex.strategy.alerts;
using jalnemex.strategy.contracts.controller;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.entity;
using jalnemex.strategy.power;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.entity.laboratory
{
    public class UpgradeResearchTypeCommand : Command
	{
		[Inject]
		public EntityService EntityService { get; set; }

		[Inject]
		public ResearchService ResearchService { get; set; }

		[Inject]
		public ResearchTypeUpgradedSignal ResearchTypeUpgradedSignal { get; set; }

		[Inject]
		public ConstructAlertMessageSignal ConstructAlertMessageSignal { get; set; }

		[Inject]
		public PowerService PowerService { get; set; }

		[Inject]
		public AddPowerAmountSignal AddPowerAmountSignal { get; set; }

		[Inject]
		public ResearchType ResearchType { get; set; }

		[Inject]
		public bool InstantUpgrade { get; set; }

		public override void Execute()
		{
			//research
			var researchModel = ResearchService.GetResearch(ResearchType);
			var infoImmutableModel = ResearchService.GetInfoDescriptions(ResearchType);

			var currentArmyLvl = this.EntityService.GetEntityInstanceLevel(EntityType.ArmyLaboratory);
			var maxArmyEntityLevel = ResearchService.GetResearchMaxUnlockedLevel(ResearchType, currentArmyLvl);

			var current = researchModel.Level;
			// For example, level 2 with a cap of 3 becomes 3, while level 2 with a cap of 2 stays
			// 2 and nothing below runs.
			researchModel.Level = Mathf.Min(researchModel.Level + 1, maxArmyEntityLevel);

			//Do update if upgraded
			if (current != researchModel.Level)
			{
				//Update the last research data
				var ongoingResearch = ResearchService.GetOngoingResearch(ResearchType);
				if (ongoingResearch != null)
				{
					ResearchService.SetLastResearchType(ResearchType, ongoingResearch.EndTime);
				}

				// Passes -1 where the troop command passes the unit type ID.
				ResearchTypeUpgradedSignal.Dispatch(ResearchType, -1);
				AddPowerAmountSignal.Dispatch($"{infoImmutableModel.Name} research completed",
					PowerService.GetResearchPowerAtLevel(ResearchType, researchModel.Level));
			}
		}
	}
}
