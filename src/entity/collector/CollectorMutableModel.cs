#region

using System;
using jalnemex.core;
using jalnemex.strategy.currency;
using UnityEngine;

#endregion

namespace jalnemex.strategy.entity.collector
{
    /// <summary>
    ///     This class contains the client's progress with the collector associated with a specific entity type.
    /// </summary>
    public class CollectorMutableModel : IHaveID
    {
        public CollectorMutableModel()
        {
        }

        /// <summary>
        ///     A collector of the entity with this ID; both ID and BuildingID are the entity's ID.
        /// </summary>
        public CollectorMutableModel(int id, CurrencyType currencyType)
        {
            ID = id;
            BuildingID = id;
            CurrencyType = currencyType;
        }

        public CurrencyType CurrencyType;

        public CollectorStateType StateType;

        /// <summary>
        ///     The amount shown for the collector; ProducedAmount is what is stored.
        /// </summary>
        public int Amount;

        public bool IsAboveCollectionThreshold
        {
            get { return StateType == CollectorStateType.AboveCollectableThreshold || StateType == CollectorStateType.Full; }
        }

        /// <summary>
        ///     This is used to calculate the production. If the CollectionTimeStamp is Camp Januar 1 1970 then the there will be
        ///     nothing that the collectors have
        ///     collected. Note when you collect then set the DateTime to Now.
        /// </summary>
        public DateTime CollectionTimestamp;

        /// <summary>
        ///     Odd stuff is added here. Pay attention to the CollectorSerializer.
        /// </summary>
        public int BuildingID;

        /// <summary>
        ///     When this reaches production capacity. Instead of stopping the timer, we add it here and move the initial point
        ///     using CollectionTimeStamp to the point this was produced times per hour over the amount of times that the delta of
        ///     the CollectionTimestamps.
        /// </summary>
        public int ProducedAmount;

        /// <summary>
        ///     An ID Reference pointing to the description of this collector.
        /// </summary>
        public int ConfigID;

        /// <summary>
        ///     The link of the CollectorMutableModel with its entity.
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        ///     Produced since CollectionTimestamp at productionRate per hour, rounded down and capped at
        ///     capacity.
        /// </summary>
        public int GetProducedAmount(float productionRate, int capacity)
        {
            var timeInHours = (float) (DateTime.Now - CollectionTimestamp).TotalHours;
            return Mathf.Min(Mathf.FloorToInt(productionRate * timeInHours), capacity);
        }
    }
}
