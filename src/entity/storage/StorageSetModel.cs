/*
 * Keeps the list of per-entity, per-currency storage models and derives a combined state and
 * capacity for each currency from it. Initialize must run first: it loads the rows, builds the
 * type maps and seeds the combined dictionaries, whose keys drive both cache methods. Edits go
 * through a double buffer. Add and RemoveStorage set IsDirty, which copies the list, so changes
 * land in the copy until FlushBuffer promotes it or DiscardBuffer drops it. State changes run
 * through one shared state machine, reloaded with each model's state.
 */
using System.Collections.Generic;
using System.Linq;
using jalnemex.core.collections;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using jalnemex.strategy.vip;
using UnityEngine;

namespace jalnemex.strategy.entity.storage
{
	public class StorageSetModel : IDoubleBuffer
	{
		[Inject]
		public CSVFileParserService CSVFileParserService { get; set; }

		[Inject]
		public ResearchService ResearchService { get; set; }

		[Inject]
		public VipService VipService { get; set; }

		[Inject]
		public ResourceLoaderService ResourceLoaderService { get; set; }

		[Inject]
		public EnumParser EnumParser { get; set; }

		[Inject]
		public StorageService StorageService { get; set; }

		/// <summary>
		/// Changed only through IsDirty, except in DiscardBuffer, which clears it without promoting
		/// the copy.
		/// </summary>
		private bool _isDirty;
		/// <summary>
		/// Working copy that Instances returns while dirty. It is null after DiscardBuffer.
		/// </summary>
		private List<StorageMutableModel> _storageInstancesBuffer;
		private List<StorageMutableModel> _storageInstances;

		public List<EntityType> EntityTypes;
		public Dictionary<EntityType, List<CurrencyType>> EntityTypeToCurrencyType;
		public Dictionary<CurrencyType, int> CombinedCapacities;
		public Dictionary<CurrencyType, StorageStateType> CombinedStateTypes;
		
		/// <summary>
		/// A single machine serves every model. It is reset to the model's state before each
		/// transition, so it carries nothing from one model to the next.
		/// </summary>
		private StorageFiniteStateMachine storageStateMachine;

		public StorageSetModel()
		{
		}

		#region IReplaceable implementation

		/// <summary>
		/// Only a change of value has an effect. False to true copies the live list into the
		/// buffer, and true to false makes the buffer the live list. Setting true again keeps the
		/// first copy, so several removals in one pass all edit the same buffer.
		/// </summary>
		public bool IsDirty
		{
			get { return _isDirty; }
			set
			{
				if (_isDirty != value)
				{
					if (value)
						_storageInstancesBuffer = new List<StorageMutableModel>(_storageInstances);
					else
						_storageInstances = _storageInstancesBuffer;
				}

				_isDirty = value;
			}
		}

		#endregion

		/// <summary>
		/// While dirty, readers get the buffer, so edits made after IsDirty is set apply to the
		/// copy and not to the live list.
		/// </summary>
		public List<StorageMutableModel> Instances
		{
			get { return IsDirty ? _storageInstancesBuffer : _storageInstances; }
		}

		/// <summary>
		/// Falls back to the default storage file when the main file yields no rows.
		/// </summary>
		public void Initialize()
		{
			List<string[]> rowDataList = CSVFileParserService.GetRowDataListFromDataString(ResourceLoaderService.LoadFile(ResourceType.StorageModels), false);

			if (rowDataList.Count == 0)
				rowDataList = CSVFileParserService.GetRowDataListFromDataString(ResourceLoaderService.LoadFile(ResourceType.StorageModelsDefault), false);

			ParseStorageModels(rowDataList);

			EntityTypes = new List<EntityType>
			{
				EntityType.WaterStorage,
				EntityType.GoldStorage,
				EntityType.Headquarters
			};

			// The headquarters stores both currencies, each storage building one.
			EntityTypeToCurrencyType = new Dictionary<EntityType, List<CurrencyType>>
			{
				{ EntityType.WaterStorage, new List<CurrencyType> { CurrencyType.Water } },
				{ EntityType.GoldStorage, new List<CurrencyType> { CurrencyType.Gold } },
				{ EntityType.Headquarters, new List<CurrencyType> { CurrencyType.Water, CurrencyType.Gold } }
			};

			// Its keys, Water and Gold, are the currencies both cache methods walk, so it must be
			// built before CacheCombinedStates runs below.
			CombinedStateTypes = new Dictionary<CurrencyType, StorageStateType>
			{
				{ CurrencyType.Water, StorageStateType.Empty },
				{ CurrencyType.Gold, StorageStateType.Empty },
			};

			// Totals stay 0 until CacheCombinedCurrencyCapacities is called with the entity
			// instances, which Initialize does not do.
			CombinedCapacities = new Dictionary<CurrencyType, int>
			{
				{ CurrencyType.Water, 0 },
				{ CurrencyType.Gold, 0 },
			};

			CacheCombinedStates();
			InitialiseStorageStateMachine();
		}

		/// <summary>
		/// Models are added through Instances, which returns this new list only while IsDirty is
		/// false.
		/// </summary>
		private void ParseStorageModels(List<string[]> list)
		{
			_storageInstances = new List<StorageMutableModel>();
			StorageMutableModel model;
			foreach (string[] entry in list)
			{
				model = new StorageMutableModel(entry, EnumParser);
				Instances.Add(model);
			}
		}

		/// <summary>
		/// The keys are copied with ToArray because the overload writes into the same dictionary
		/// while they are walked.
		/// </summary>
		public void CacheCombinedStates()
		{
			var currencyTypes = CombinedStateTypes.Keys.ToArray();

			foreach (var currencyType in currencyTypes)
			{
				CacheCombinedStates(currencyType);
			}
		}

		/// <summary>
		/// Reduces the distinct states of this currency's models. One distinct state is used as is,
		/// mixed states count as PartiallyFilled, and no models count as Empty. For example, Full
		/// and Full give Full, while Full and Empty give PartiallyFilled.
		/// </summary>
		public void CacheCombinedStates(CurrencyType currencyType)
		{
			List<StorageStateType> stateTypes = GetStorageSetStatesByCurrencyType(currencyType);

			CombinedStateTypes[currencyType] = (stateTypes.Count == 1) ? stateTypes[0] : stateTypes.Count > 0 ? StorageStateType.PartiallyFilled : StorageStateType.Empty;
		}

		/// <summary>
		/// Rebuilds the totals from scratch. Each tracked currency is reset to 0. Then each model
		/// whose entity is in entityInstances and is not Building adds the capacity for that
		/// entity's type, currency and level, raised first by research and then by VIP. An entity
		/// with a model for each currency adds to both totals.
		/// </summary>
		public void CacheCombinedCurrencyCapacities(Dictionary<int, EntityMutableModel> entityInstances)
		{
			var currencyTypes = CombinedStateTypes.Keys.ToArray();

			foreach (var currencyType in currencyTypes)
			{
				CombinedCapacities[currencyType] = 0;
			}

			foreach (StorageMutableModel model in Instances)
			{
				if (entityInstances.ContainsKey(model.ID))
				{
					var entity = entityInstances[model.ID];
					if (entityInstances.ContainsKey(model.ID) && entity.EntityState != EntityStateType.Building)
					{
						var storageConfig = StorageService.GetStorageDescription(entityInstances[model.ID].Type, model.CurrencyType);
						var level = entityInstances[model.ID].Level;
						// The config is found by entity type and currency, and its Capacity map is
						// read at the entity's current level.
						var capacity = VipService.GetIncreasedStorageCapacity(ResearchService.GetIncreasedStorageCapacity(storageConfig.Capacity.TryGet(level)));
						CombinedCapacities[model.CurrencyType] += capacity;
					}
				}
			}
		}
		
		/// <summary>
		/// Following the argument order, each pair of the three states gets a command in each
		/// direction, and each state gets a self-transition for the command naming it. For example,
		/// ToFull from Empty goes straight to Full through the third link.
		/// </summary>
		private void InitialiseStorageStateMachine()
		{
			storageStateMachine = new StorageFiniteStateMachine();

			storageStateMachine.CreateUndirectedTransition(StorageStateType.Empty, StorageCommandType.ToPartiallyFilled, StorageStateType.PartiallyFilled, StorageCommandType.ToEmpty);
			storageStateMachine.CreateUndirectedTransition(StorageStateType.PartiallyFilled, StorageCommandType.ToFull, StorageStateType.Full, StorageCommandType.ToPartiallyFilled);
			storageStateMachine.CreateUndirectedTransition(StorageStateType.Full, StorageCommandType.ToEmpty, StorageStateType.Empty, StorageCommandType.ToFull);

			storageStateMachine.CreateDirectedTransition(StorageStateType.Full, StorageCommandType.ToFull, StorageStateType.Full);
			storageStateMachine.CreateDirectedTransition(StorageStateType.Empty, StorageCommandType.ToEmpty, StorageStateType.Empty);
			storageStateMachine.CreateDirectedTransition(StorageStateType.PartiallyFilled, StorageCommandType.ToPartiallyFilled, StorageStateType.PartiallyFilled);
		}

		/// <summary>
		/// True if any model of any currency has this ID.
		/// </summary>
		public bool ContainsEntityID(int entityID)
		{
			bool found = false;

			for (int i = 0; i < Instances.Count; i++)
			{
				if (Instances[i].ID == entityID)
				{
					found = true;
				}
			}

			return found;
		}

		/// <summary>
		/// Resets the shared machine to this model's stored state, runs the command and writes the
		/// resulting state back. An unknown entity and currency pair does nothing.
		/// </summary>
		public void ExecuteStorageStateTransition(int entityID, CurrencyType currencyType, StorageCommandType storageCommandType)
		{
			StorageMutableModel storageMutableModel = GetStorageModel(entityID, currencyType);
			if (storageMutableModel != null)
			{
				storageStateMachine.Initialize(storageMutableModel.StateType);
				storageStateMachine.ExecuteTransition(storageCommandType);
				storageMutableModel.StateType = storageStateMachine.State;
			}
		}

		public bool IsAStorage(int entityID, CurrencyType currencyType)
		{
			return GetStorageModel(entityID, currencyType) != null;
		}

		/// <summary>
		/// IsDirty is set before adding, so the model goes into the buffered copy and reaches the
		/// live list only on FlushBuffer.
		/// </summary>
		public void Add(StorageMutableModel model)
		{
			Debug.Log("Add " + model.ToString());
			IsDirty = true;
			Instances.Add(model);
		}

		/// <summary>
		/// The model is found before IsDirty copies the list. The copy holds the same references,
		/// so Remove still finds it by reference.
		/// </summary>
		public void RemoveStorage(int entityID, CurrencyType currencyType)
		{
			StorageMutableModel model = GetStorageModel(entityID, currencyType);
			if (model != null)
			{
				Debug.Log("Remove " + model.ToString());
				IsDirty = true;
				Instances.Remove(model);
			}
		}
		
		public void RemoveStorage(int entityID)
		{
			// GetStorageModelsByID returns a separate list, so removing from Instances inside the
			// loop leaves the walked list unchanged.
			var models = GetStorageModelsByID(entityID);

			foreach (var model in models)
			{
				Debug.Log("Remove " + model.ToString());
				IsDirty = true;
				Instances.Remove(model);
			}
		}

		public void FlushBuffer()
		{
			IsDirty = false;
		}

		/// <summary>
		/// Drops pending edits. The flag is cleared directly, skipping the setter's swap, so
		/// Instances goes back to the unchanged live list.
		/// </summary>
		public void DiscardBuffer()
		{
			_isDirty = false;
			_storageInstancesBuffer = null;
		}

		/// <summary>
		/// Returns 0 before Initialize has built the dictionary, and for currencies it does not
		/// track.
		/// </summary>
		public int GetCombinedCapacity(CurrencyType currencyType)
		{
			if (CombinedCapacities == null)
				return 0;
			return CombinedCapacities.ContainsKey(currencyType) ? CombinedCapacities[currencyType] : 0;
		}

		/// <summary>
		/// Returns the first model that matches both ID and currency, or null. The loop condition
		/// stops as soon as one is found.
		/// </summary>
		public StorageMutableModel GetStorageModel(int entityID, CurrencyType currencyType)
		{
			StorageMutableModel found = null;

			for (int i = 0; i < Instances.Count && found == null; i++)
			{
				if (Instances[i].ID == entityID && Instances[i].CurrencyType == currencyType)
				{
					found = Instances[i];
				}
			}

			return found;
		}

		/// <summary>
		/// Uses the same match as GetStorageModel but returns the position, or -1 with an error log
		/// when nothing matches.
		/// </summary>
		public int GetStorageModelIndex(int entityID, CurrencyType currencyType)
		{
			var index = -1;
			
			for (int i = 0; i < Instances.Count && index == -1; i++)
			{
				if (Instances[i].ID == entityID && Instances[i].CurrencyType == currencyType)
				{
					index = i;
				}
			}

			if (index == -1)
				Debug.LogError("No storage " + entityID + " " + currencyType);

			return index;
		}

		/// <summary>
		/// Every model's ID must be a key of entityInstances, because the indexer is read before
		/// the currency filter. Returns true when no non-Building model of this currency is short
		/// of Full, including when there are none.
		/// </summary>
		public bool IsAllCurrencyStorageFull(CurrencyType currencyType, Dictionary<int, EntityMutableModel> entityInstances)
		{
			bool isAllStorageFull = true;
			foreach (var model in Instances)
			{
				var entity = entityInstances[model.ID];
				if (model.CurrencyType == currencyType && entity.EntityState != EntityStateType.Building)
				{
					if (model.StateType != StorageStateType.Full)
					{
						isAllStorageFull = false;
					}
				}
			}
			return isAllStorageFull;
		}

		public List<StorageMutableModel> GetStorageModelsByID(int entityID)
		{
			List<StorageMutableModel> found = new List<StorageMutableModel>();

			for (int i = 0; i < Instances.Count; i++)
			{
				if (Instances[i].ID == entityID)
				{
					found.Add(Instances[i]);
				}
			}

			return found;
		}

		/// <summary>
		/// Same precondition as above. Models whose entity is still Building are left out.
		/// </summary>
		public List<StorageMutableModel> GetStorageModelsByCurrencyType(CurrencyType currencyType, Dictionary<int, EntityMutableModel> entityInstances)
		{
			List<StorageMutableModel> found = new List<StorageMutableModel>();
			foreach (var model in Instances)
			{
				var entity = entityInstances[model.ID];
				if (model.CurrencyType == currencyType && entity.EntityState != EntityStateType.Building)
				{
					found.Add(model);
				}
			}
			return found;
		}

		/// <summary>
		/// Collects each distinct state once, in first-seen order, across all models of the
		/// currency, whatever the build state of their entity.
		/// </summary>
		public List<StorageStateType> GetStorageSetStatesByCurrencyType(CurrencyType currencyType)
		{
			List<StorageStateType> found = new List<StorageStateType>();

			foreach (var model in Instances)
			{
				if (model.CurrencyType == currencyType && !found.Contains(model.StateType))
				{
					found.Add(model.StateType);
				}
			}

			return found;
		}
	}
}
