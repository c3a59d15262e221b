using System.Collections.Generic;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using UnityEngine;

namespace jalnemex.strategy.entity.obstacle
{
	/// <summary>
	/// Loads the obstacle award table from the ObstacleAwardDescriptions CSV resource and serves
	/// lookups by EntityType. Initialize must run first, because the dictionary is null until then
	/// and a lookup would throw NullReferenceException. Each call to Initialize builds a new
	/// dictionary.
	/// </summary>
	public class ObstacleAwardSetModel
	{
		public Dictionary<EntityType, ObstacleAwardImmutableModel> ObstacleAwardDescriptions;

		#region Injection

		[Inject]
		public CSVFileParserService CSVFileParserService { get; set; }

		[Inject]
		public ResourceLoaderService ResourceLoaderService { get; set; }

        [Inject]
        public EnumParser EnumParser { get; set; }

        #endregion Injections

        public void Initialize()
		{
			var list = this.CSVFileParserService.GetRowDataListFromDataString(ResourceLoaderService.LoadFile(ResourceType.ObstacleAwardDescriptions), true);

            ParseObstacleAwardDescriptions(list);
        }

        private void ParseObstacleAwardDescriptions(List<string[]> list)
        {
            ObstacleAwardDescriptions = new Dictionary<EntityType, ObstacleAwardImmutableModel>();

            ObstacleAwardImmutableModel obstacleAwardImmutableModel;

            foreach (string[] array in list)
            {
                obstacleAwardImmutableModel = new ObstacleAwardImmutableModel(array,EnumParser);

                // For a duplicate type, the first row is kept and later rows are only logged, so
                // loading never throws over a repeated type.
                if (!ObstacleAwardDescriptions.ContainsKey(obstacleAwardImmutableModel.EntityType))
                {
                    ObstacleAwardDescriptions.Add(obstacleAwardImmutableModel.EntityType, obstacleAwardImmutableModel);
                }
                else
                {
                    Debug.Log(obstacleAwardImmutableModel.EntityType + " already present in ObstacleAwardDescriptions");
                }
            }
        }

        /// <summary>
        /// Returns null for a type with no row, and GiveAwardForObstacleTypeRemovalCommand checks
        /// for that.
        /// </summary>
        public ObstacleAwardImmutableModel GetObstacleAwardDescription(EntityType entityType)
        {
            return ObstacleAwardDescriptions.ContainsKey(entityType) ? ObstacleAwardDescriptions[entityType] : null;
        }
    }
}
