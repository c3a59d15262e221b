/*
 * Builds the collector set model at startup from resource files and sets up its state machine. It
 * loads collector descriptions keyed by currency, then the saved collector instances, falling back
 * to the default models resource when the saved one is empty. The collector entity types are fixed
 * to water pump and gold mine. It then reads the entity-to-currency and entity-to-dialog maps and
 * builds the transition table. When the defaults were used, a save is dispatched once everything
 * else is in place.
 */
using System;
using System.Collections.Generic;
using strange.extensions.command.impl;
using jalnemex.strategy.currency;
using jalnemex.strategy.serialization;

namespace jalnemex.strategy.entity.collector
{
    public class InitializeCollectorSetModelCommand : Command
    {
		private enum DialogEntryColumns { EntityType = 0, DialogType = 1 };

		[Inject]
		public CSVFileParserService CSVFileParserService { get; set; }

		[Inject]
		public jalnemex.strategy.services.ResourceLoaderService ResourceLoaderService { get; set; }

		[Inject]
		public CollectorMutableSetModelDeserializer CollectorMutableSetModelDeserializer { get; set; }

		[Inject]
		public EnumParser EnumParser { get; set; }

		[Inject]
		public CollectorSetModel CollectorSetModel { get; set; }

		[Inject]
		public SaveCollectorSetModelSignal SaveCollectorSetModelSignal { get; set; }

		[Inject]
		public CollectorSerializer CollectorSerializer { get; set; }

		public override void Execute()
		{
			Initialize();
		}

		public void Initialize()
		{
			List<string[]> stringData;
			string file;
			// Set only when the saved models resource is empty, which triggers the save at the
			// end.
			bool usesDefaultModels = false;

			stringData = CSVFileParserService.GetRowDataListFromDataString(ResourceLoaderService.LoadFile(jalnemex.strategy.strings.ResourceType.CollectorDescriptions), true);
			ParseCollectorDescriptions(stringData);

			file = ResourceLoaderService.LoadFile(jalnemex.strategy.strings.ResourceType.CollectorModels);
			// Only an empty string switches to the default models resource.
			if(file == string.Empty)
			{
				file = ResourceLoaderService.LoadFile(jalnemex.strategy.strings.ResourceType.CollectorModelsDefault);
				usesDefaultModels = true;
			}
			// The serializer throws on malformed JSON, repeated IDs or unknown enum names, so a
			// bad saved or default file stops initialization here.
			CollectorSetModel.Instances = CollectorSerializer.Deserialize(file);

			CollectorSetModel.EntityTypes = new HashSet<EntityType>{EntityType.WaterPump, EntityType.GoldMine};

			stringData = CSVFileParserService.GetRowDataListFromDataString(ResourceLoaderService.LoadFile(jalnemex.strategy.strings.ResourceType.CollectorCurrencyTypes), true);
			ParseCollectorCurrencyTypes(stringData);

			stringData = CSVFileParserService.GetRowDataListFromDataString(ResourceLoaderService.LoadFile(jalnemex.strategy.strings.ResourceType.CollectorDialog), true);
			ParseCollectorDialogs(stringData);

			InitialiseCollectorStateMachine();

			// The save runs last, so the model it writes already has its descriptions, maps and
			// state machine.
			if(usesDefaultModels)
			{
				SaveCollectorSetModelSignal.Dispatch();
			}
		}

		private void ParseCollectorDescriptions(List<string[]> list)
		{
			CollectorSetModel.CollectorDescriptions = new Dictionary<CurrencyType, CollectorImmutableModel>();
			foreach(string[] row in list)
			{
				CollectorImmutableModel collectorModel = new CollectorImmutableModel(row, EnumParser);
				// Add throws if two rows share a currency type, so each currency has exactly one
				// description.
				CollectorSetModel.CollectorDescriptions.Add(collectorModel.Type, collectorModel);
			}
		}

		private void ParseCollectorDialogs(List<string[]> list)
		{
			CollectorSetModel.EntityTypeToCollectibleDialogType = new Dictionary<EntityType, DialogType>();
			foreach (string[] row in list)
			{
				EntityType entityType = EnumParser.GetEnumElementFromName<EntityType>(row[(int)DialogEntryColumns.EntityType]);
				DialogType dialogType = EnumParser.GetEnumElementFromName<DialogType>(row[(int)DialogEntryColumns.DialogType]);
				CollectorSetModel.EntityTypeToCollectibleDialogType.Add(entityType, dialogType);
			}
		}

		private void ParseCollectorCurrencyTypes(List<string[]> list)
		{
			// Uses the same two-column layout as the dialog file: column 0 is the entity type and
			// column 1 names a currency, reusing the dialog column indices.
			CollectorSetModel.EntityTypeToCurrencyType = new Dictionary<EntityType, CurrencyType>();
			foreach (string[] row in list)
			{
				EntityType entityType = EnumParser.GetEnumElementFromName<EntityType>(row[(int)DialogEntryColumns.EntityType]);
				CurrencyType type = EnumParser.GetEnumElementFromName<CurrencyType>(row[(int)DialogEntryColumns.DialogType]);
				CollectorSetModel.EntityTypeToCurrencyType.Add(entityType, type);
			}
		}

		/// <summary>
		/// Along the chain Empty, Below, Above, Full, each step works both ways, and a downward
		/// command on Full can also skip ahead: ToBelowCollectableThreshold from Full goes straight
		/// to Below without passing Above. Empty is reachable from Above, Full and None. None has
		/// only the ToEmpty transition in this table. The self-loops on Below, Above and Full keep
		/// a repeated command in the same state, so ExecuteCollectorStateTransitionCommand sends no
		/// signals for it.
		/// </summary>
		private void InitialiseCollectorStateMachine()
		{
			CollectorSetModel.CollectorStateMachine = new CollectorFiniteStateMachine();

			//undirected edges (transitions in both directions) 
			CollectorSetModel.CollectorStateMachine.CreateUndirectedTransition(CollectorStateType.Empty, CollectorCommandType.ToBelowCollectableThreshold, CollectorStateType.BelowCollectableThreshold, CollectorCommandType.ToEmpty);
			CollectorSetModel.CollectorStateMachine.CreateUndirectedTransition(CollectorStateType.BelowCollectableThreshold, CollectorCommandType.ToAboveCollectableThreshold, CollectorStateType.AboveCollectableThreshold, CollectorCommandType.ToBelowCollectableThreshold);
			CollectorSetModel.CollectorStateMachine.CreateUndirectedTransition(CollectorStateType.AboveCollectableThreshold, CollectorCommandType.ToFull, CollectorStateType.Full, CollectorCommandType.ToAboveCollectableThreshold);
			
			//directed edges (transition in one direction)
			CollectorSetModel.CollectorStateMachine.CreateDirectedTransition(CollectorStateType.Full, CollectorCommandType.ToBelowCollectableThreshold, CollectorStateType.BelowCollectableThreshold);
			CollectorSetModel.CollectorStateMachine.CreateDirectedTransition(CollectorStateType.AboveCollectableThreshold, CollectorCommandType.ToEmpty, CollectorStateType.Empty);
			CollectorSetModel.CollectorStateMachine.CreateDirectedTransition(CollectorStateType.Full, CollectorCommandType.ToEmpty, CollectorStateType.Empty);
			CollectorSetModel.CollectorStateMachine.CreateDirectedTransition(CollectorStateType.None, CollectorCommandType.ToEmpty, CollectorStateType.Empty);
			CollectorSetModel.CollectorStateMachine.CreateDirectedTransition(CollectorStateType.AboveCollectableThreshold, CollectorCommandType.ToAboveCollectableThreshold, CollectorStateType.AboveCollectableThreshold);
			CollectorSetModel.CollectorStateMachine.CreateDirectedTransition(CollectorStateType.Full, CollectorCommandType.ToFull, CollectorStateType.Full);
			CollectorSetModel.CollectorStateMachine.CreateDirectedTransition(CollectorStateType.BelowCollectableThreshold, CollectorCommandType.ToBelowCollectableThreshold, CollectorStateType.BelowCollectableThreshold);
		}
    }
}
