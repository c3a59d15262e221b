/*
 * Loads entity count descriptions from a CSV resource into a dictionary keyed by entity type, and
 * answers per-level count queries across all types. Initialize must run first. Until then the
 * dictionary is null: the two bulk queries log an error and return empty dictionaries, and
 * GetEntityCountDescription throws.
 */
using System.Collections.Generic;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using UnityEngine;

namespace jalnemex.strategy.entity.count
{
	public class EntityCountSetModel
	{
		public Dictionary<EntityType,EntityCountImmutableModel> EntityCountDescriptions;

		[Inject]
		public CSVFileParserService csvFileParserService{ get; set; }

		[Inject]
		public ResourceLoaderService ResourceLoaderService{ get; set; }

		[Inject]
		public EnumParser EnumParser{ get; set; }

		public void Initialize ()
		{
			// The file comes from ResourceLoaderService and is split into rows by the CSV parser
			// service; each row becomes one description.
			List<string[]> entityCountInfo = csvFileParserService.GetRowDataListFromDataString(ResourceLoaderService.LoadFile(ResourceType.EntityCountDescriptions), true);
			ParseEntityCountDescriptions(entityCountInfo);
		}

		private void ParseEntityCountDescriptions(List<string[]> list) {
			EntityCountDescriptions = new Dictionary<EntityType, EntityCountImmutableModel> ();

			EntityCountImmutableModel entityCountDescription;

			foreach (string[] entry in list) {

				entityCountDescription = new EntityCountImmutableModel (entry, EnumParser);

				// For a repeated type, the first row is kept and later ones are only logged.
				if (!EntityCountDescriptions.ContainsKey (entityCountDescription.EntityType)) {
					EntityCountDescriptions.Add (entityCountDescription.EntityType, entityCountDescription);
				} else {
					Debug.Log(entityCountDescription.EntityType + " already present in EntityCountDescriptions");
				}
			}
		}

		public EntityCountImmutableModel GetEntityCountDescription (EntityType entityType)
		{
			// Types absent from the file yield null, which callers must handle.
			return EntityCountDescriptions.ContainsKey (entityType) ? EntityCountDescriptions [entityType] : null;
		}

		/// <summary>
		/// Returns every type's cumulative count at the level, zeros included; a level beyond a
		/// type's range gives 0 for that type.
		/// </summary>
		public Dictionary<EntityType,int> GetCumulativeEntityCounts (int level)
		{
			Dictionary<EntityType,int> descriptions = new Dictionary<EntityType, int> ();

			if (EntityCountDescriptions != null) {
				foreach (KeyValuePair<EntityType, EntityCountImmutableModel> entry in EntityCountDescriptions) {
					descriptions.Add (entry.Key, entry.Value.GetCumulativeEntityCount (level));
				}
			} else {
				Debug.LogError ("EntityCountDescriptions == null");
			}

			return descriptions;
		}

		/// <summary>
		/// Unlike GetCumulativeEntityCounts, this reports each type's own count at that single
		/// level and leaves out types whose count is 0 or less; with counts [1,0,2], level 1 omits
		/// the type.
		/// </summary>
		internal Dictionary<EntityType, int> GetNonZeroEntityCounts (int level)
		{
			Dictionary<EntityType,int> descriptions = new Dictionary<EntityType, int> ();

			if (EntityCountDescriptions != null) {
				int additionalEntityCount = 0;

				foreach (KeyValuePair<EntityType, EntityCountImmutableModel> entry in EntityCountDescriptions) {

					additionalEntityCount = entry.Value.GetAdditionalEntityCount (level);

					if (additionalEntityCount > 0) {
						descriptions.Add (entry.Key, additionalEntityCount);
					}
				}
			} else {
				Debug.LogError ("EntityCountDescriptions == null");
			}

			return descriptions;
		}
	}
}
