/*
 * Loads laboratory data into LaboratorySetModel. First comes a dialog table mapping entity types
 * to research dialog types. Then laboratory instances are read from the saved models resource, or
 * from the default resource when the saved one has no rows. It then registers ArmyLaboratory as
 * the laboratory entity type and builds a state machine linking Idle and Researching.
 */
using System.Collections.Generic;
using jalnemex.strategy.currency;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.entity.laboratory {
	public class InitializeLaboratorySetModelCommand : Command {
		private enum DialogEntryColumns {
			EntityType = 0,
			DialogType = 1
		}

		/// <summary>
		/// Instance rows hold the ID, state name, research name, target entity ID and an optional
		/// end time.
		/// </summary>
		private enum EntryColumns {
			ID = 0,
			StateType,
			ResearchType,
			ResearchEntityID,
			ResearchEndTime
		}

		[Inject] public CSVFileParserService     CSVFileParserService    { get; set; }
		[Inject]
		public ResourceLoaderService ResourceLoaderService    { get; set; }
		[Inject]
		public EnumParser EnumParser { get; set; }
		[Inject]
		public LaboratorySetModel LaboratorySetModel       { get; set; }

		public override void Execute() {
			List<string[]> dataList = CSVFileParserService.GetRowDataListFromDataString(ResourceLoaderService.LoadFile(ResourceType.ArmyLaboratoryDialog));
			ParseArmyLaboratyoryDialogs(dataList);

			dataList = CSVFileParserService.GetRowDataListFromDataString(ResourceLoaderService.LoadFile(ResourceType.ArmyLaboratoryModels), false);
			// With no saved rows, the default models resource is parsed instead.
			if (dataList.Count == 0) {
				dataList = CSVFileParserService.GetRowDataListFromDataString(ResourceLoaderService.LoadFile(ResourceType.ArmyLaboratoryModelsDefault), false);
			}

			ParseArmyLaboratoryModels(dataList);

			// The set is built with EntityTypeEqualityComparer.Default, and ArmyLaboratory is its
			// only member.
			LaboratorySetModel.EntityTypes = new HashSet<EntityType>(EntityTypeEqualityComparer.Default) { EntityType.ArmyLaboratory };

			InitializeStateMachine();
		}

		void ParseArmyLaboratoryModels(List<string[]> list) {
			// Any earlier instance map is replaced.
			LaboratorySetModel.LaboratoryInstances = new Dictionary<int, LaboratoryMutableModel>();
			foreach (string[] entry in list) {
				int id = int.Parse(entry[(int)EntryColumns.ID]);
				var instance = new LaboratoryMutableModel(id);
                instance.StateType = EnumParser.GetEnumElementFromName<LaboratoryStateType>(entry[(int)EntryColumns.StateType]);
                instance.Research = EnumParser.GetEnumElementFromName<ResearchType>(entry[(int)EntryColumns.ResearchType]);
                instance.TargetID = int.Parse(entry[(int)EntryColumns.ResearchEntityID]);

                System.DateTime endTime = System.DateTime.MinValue;
                // The end time column may be absent; when it is, or when TryParse fails, the end
                // time stays DateTime.MinValue.
                if(entry.Length > ((int)EntryColumns.ResearchEndTime)) {
                    System.DateTime.TryParse(entry[(int)EntryColumns.ResearchEndTime], out endTime);
                }
				instance.ResearchEndTime = endTime;

				// A repeated ID throws ArgumentException from Dictionary.Add.
				LaboratorySetModel.LaboratoryInstances.Add(instance.ID, instance);
			}
		}

		void ParseArmyLaboratyoryDialogs(List<string[]> list) {
			this.LaboratorySetModel.EntityTypeToReseachDialogType = new Dictionary<EntityType, DialogType>();
			foreach (string[] entry in list) {
				EntityType entityType = this.EnumParser.GetEnumElementFromName<EntityType>(entry[(int)DialogEntryColumns.EntityType]);
				DialogType dialogType = this.EnumParser.GetEnumElementFromName<DialogType>(entry[(int)DialogEntryColumns.DialogType]);
				// A repeated entity type throws, since Add is used.
				this.LaboratorySetModel.EntityTypeToReseachDialogType.Add(entityType, dialogType);
			}
		}

		void InitializeStateMachine() {
			LaboratorySetModel.LaboratoryStateMachine = new LaboratoryFiniteStateMachine();
			// Links Idle and Researching, with ToResearching and ToIdle as the two commands.
			LaboratorySetModel.LaboratoryStateMachine.CreateUndirectedTransition(LaboratoryStateType.Idle, LaboratoryCommandType.ToResearching, LaboratoryStateType.Researching, LaboratoryCommandType.ToIdle);
		}
	}
}
