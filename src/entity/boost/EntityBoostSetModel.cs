/*
 * Holds boost definitions per entity type and the list of boost instances, loads both from
 * resource files, and answers cost and lookup queries. Initialize() sets the defaults and then
 * reads the two resources. Initialize(string, string) takes file contents directly and rebuilds
 * both collections. Queries scan BoostInstances linearly. The "recent" lookups pick the boost with
 * the latest start time for an entity ID, and GetCombinedBoostCosts uses that to skip entities
 * whose boost has not ended.
 */
using System;
using System.Collections.Generic;
using jalnemex.strategy.serialization;

namespace jalnemex.strategy.entity.boost
{
    public class EntityBoostSetModel
    {
		public Dictionary<EntityType, EntityBoostImmutableModel> EntityBoostDescriptions;
		public List<EntityBoostMutableModel> BoostInstances;

		public List<EntityType> BoostableEntitites;

		/// <summary>
		/// Initialize() resets this to -1.
		/// </summary>
		public int SelectedForBoost;

		[Inject]
		public CSVFileParserService CSVFileParserService { get; set; }

		[Inject]
		public jalnemex.strategy.services.ResourceLoaderService ResourceLoaderService { get; set; }

		[Inject]
		public EnumParser EnumParser { get; set; }

		public void Initialize()
		{
			SelectedForBoost = -1;
			BoostableEntitites = new List<EntityType>{
				EntityType.WaterPump,
				EntityType.GoldMine,
				EntityType.TrainingCenter
			};
			Initialize(ResourceLoaderService.LoadFile(jalnemex.strategy.strings.ResourceType.EntityBoostDescriptions), ResourceLoaderService.LoadFile(jalnemex.strategy.strings.ResourceType.BoostModels));
		}

		/// <summary>
		/// Both collections are replaced, not merged, so calling this again discards any boosts
		/// added through AddEntityBoost.
		/// </summary>
		public void Initialize(string entityBoostDescriptions, string boostModels)
		{
			List<string[]> entityBoostDescriptionList = CSVFileParserService.GetRowDataListFromDataString(entityBoostDescriptions, true);
			ParseEntityBoostDescriptions(entityBoostDescriptionList);

			List<string[]> boostModelList = CSVFileParserService.GetRowDataListFromDataString(boostModels, false);
			ParseBoostModels(boostModelList);
		}

		private void ParseEntityBoostDescriptions(List<string[]> list)
		{
			EntityBoostDescriptions = new Dictionary<EntityType, EntityBoostImmutableModel>();
			foreach(string[] row in list)
			{
				EntityBoostImmutableModel entityBoostDescriptionModel = new EntityBoostImmutableModel(row, EnumParser);
				// Add throws if two rows yield the same EntityType, so each type may appear only
				// once in the descriptions file.
				EntityBoostDescriptions.Add(entityBoostDescriptionModel.EntityType, entityBoostDescriptionModel);
			}
		}

		private void ParseBoostModels(List<string[]> list)
		{
			BoostInstances = new List<EntityBoostMutableModel>();
			foreach(string[] row in list)
			{
				EntityBoostMutableModel entityBoostModel = new EntityBoostMutableModel(row);
				BoostInstances.Add(entityBoostModel);
			}
		}

		public void AddEntityBoost(EntityBoostMutableModel entityBoostModel)
		{
			BoostInstances.Add(entityBoostModel);
		}

		public void RemoveEntityBoost(EntityBoostMutableModel entityBoostModel)
		{
			BoostInstances.Remove(entityBoostModel);
		}

		/// <summary>
		/// Sums the boost cost for each idle entity of the given type at its level. It throws
		/// KeyNotFoundException if the type has no description. Example: two idle pumps at levels 1
		/// and 3, where the level-3 pump's latest boost ends in the future, give just
		/// GetBoostCost(1).
		/// </summary>
		public int GetCombinedBoostCosts(EntityType entityType, Dictionary<int, EntityMutableModel> entityInstances)
		{
			int combinedBoostCosts = 0;
			EntityBoostMutableModel boostModel;

			EntityBoostImmutableModel entityBoostDescription = EntityBoostDescriptions[entityType];
			EntityMutableModel entityModel;

			foreach(KeyValuePair<int, EntityMutableModel> entry in entityInstances)
			{
				entityModel = entry.Value;
				if (entityModel.Type == entityType && entityModel.EntityState == EntityStateType.Idle)
				{
					boostModel = GetRecentBoostModelByID(entityModel.ID);
					// An entity counts when it has never been boosted or its latest boost ended
					// before now; the end time is computed from the type's TimeDuration.
					if (boostModel == null || DateTime.Now > boostModel.GetBoostEndTime(entityBoostDescription.TimeDuration))
					{
						combinedBoostCosts += entityBoostDescription.GetBoostCost(entityModel.Level);
					}
				}
			}

			return combinedBoostCosts;
		}

		public List<EntityBoostMutableModel> GetBoostModelsByID(int entityID)
		{
			List<EntityBoostMutableModel> boostModels = new List<EntityBoostMutableModel>();

			for (int i = 0; i < BoostInstances.Count; i++)
			{
				if (BoostInstances[i].ID == entityID)
				{
					boostModels.Add(BoostInstances[i]);
				}
			}

			return boostModels;
		}

		/// <summary>
		/// The comparison is strict, so among boosts with equal start times the first in the list
		/// wins; returns null when the ID has no boost.
		/// </summary>
		public EntityBoostMutableModel GetRecentBoostModelByID(int entityID)
		{
			DateTime mostRecentBoostStartTime = DateTime.MinValue;
			EntityBoostMutableModel mostRecentBoostModel = null;

			for (int i = 0; i < BoostInstances.Count; i++)
			{
				if (BoostInstances[i].ID == entityID && BoostInstances[i].BoostStartTimestamp > mostRecentBoostStartTime)
				{
					mostRecentBoostModel = BoostInstances[i];
					mostRecentBoostStartTime = BoostInstances[i].BoostStartTimestamp;
				}
			}

			return mostRecentBoostModel;
		}

		/// <summary>
		/// Returns one entry per distinct entity ID, in order of first appearance in
		/// BoostInstances; each entry's lookup rescans the whole list.
		/// </summary>
		public List<EntityBoostMutableModel> GetRecentBoostModelsForAllEntities()
		{
			List<EntityBoostMutableModel> recentBoostModels = new List<EntityBoostMutableModel>();

			// collect all entity ids:
			List<int> entityIDsForBoost = new List<int>();
			for (int i = 0; i < BoostInstances.Count; i++)
			{
				if (!entityIDsForBoost.Contains(BoostInstances[i].ID))
				{
					entityIDsForBoost.Add(BoostInstances[i].ID);
				}
			}

			foreach(int entityIDForBoost in entityIDsForBoost)
			{
				recentBoostModels.Add(GetRecentBoostModelByID(entityIDForBoost));
			}

			return recentBoostModels;
		}

		public EntityBoostImmutableModel GetEntityBoostDescription(EntityType entityType)
		{
			if (EntityBoostDescriptions == null)
			{
				return null;
			}

			// Unlike the indexer used in GetCombinedBoostCosts, this returns null for an unknown
			// type or before the descriptions are loaded.
			return (EntityBoostDescriptions.ContainsKey(entityType)) ? EntityBoostDescriptions[entityType] : null;
		}
    }
}
