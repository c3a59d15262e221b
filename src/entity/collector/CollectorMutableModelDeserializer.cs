/*
 * Rebuilds a collector from a saved row of five columns: ID, currency, produced amount, collection
 * timestamp and state. The injected parser turns names into enum values. The second overload reads
 * a fresh model and copies its fields onto an existing instance, so callers keep their own
 * reference.
 */
using System;
using jalnemex.strategy.currency;
using jalnemex.strategy.serialization;

namespace jalnemex.strategy.entity.collector
{
    public class CollectorMutableModelDeserializer : IDeserializer<CollectorMutableModel, string[]>
    {
        [Inject]
        public EnumParser EnumParser { get; set; }

        private enum EntryColumns
        {
            ID,
            Type,
            Amount,
            CollectionTimestamp,
            StateType
        }

        public CollectorMutableModel Deserialize(string[] data)
        {
            int id = int.Parse(data[(int)EntryColumns.ID]);
            CurrencyType type = this.EnumParser.GetEnumElementFromName<CurrencyType>(data[(int)EntryColumns.Type]);
            CollectorStateType stateType = this.EnumParser.GetEnumElementFromName<CollectorStateType>(data[(int)EntryColumns.StateType]);

            DateTime collectionTimestamp;
            // A missing or unreadable timestamp leaves the MinValue default, which is then
            // replaced with the current time. This also covers the empty timestamp the default
            // serializer writes.
            DateTime.TryParse(data[(int)EntryColumns.CollectionTimestamp], out collectionTimestamp);
            if (collectionTimestamp == DateTime.MinValue)
            {
                collectionTimestamp = DateTime.Now;
            }

            return new CollectorMutableModel(id, type)
            {
                CollectionTimestamp = collectionTimestamp, 
                StateType = stateType, 
                ProducedAmount = int.Parse(data[(int)EntryColumns.Amount])
            };
        }

        /// <summary>
        /// Fills the caller's instance with the row's values, read as above.
        /// </summary>
        public void Deserialize(string[] data, CollectorMutableModel instance)
        {
            CollectorMutableModel model = Deserialize(data);
            instance.ID = model.ID;
            // BuildingID is taken from the fresh model, since no column in the row holds it.
            instance.BuildingID = model.BuildingID;
            instance.CurrencyType = model.CurrencyType;
            instance.CollectionTimestamp = model.CollectionTimestamp;
            instance.StateType = model.StateType;
            instance.ProducedAmount = model.ProducedAmount;
        }
    }
}
