/*
 * Converts a collector's progress to and from JSON. Serialize writes BuildingID under the ID key,
 * the timestamp as text via ToString, and the produced amount and config ID. Deserialize reads
 * those keys back into BuildingID, CollectionTimestamp, ProducedAmount and ConfigID.
 */
using Assets.Scripts.serialization.universal;
using LitJson;

namespace jalnemex.strategy.entity.collector
{
    public class CollectorMutableModelSerializer : ISerializer<CollectorMutableModel>
    {
        #region

        private const string ENTITY_ID = "ID";
        private const string PRODUCTED_AMOUNT = "ProducedAmount";
        private const string COLLECTION_TIMESTAMP = "CollectionTimestamp";
        private const string CONFIG_ID = "configID";

        #endregion

        public void Serialize(CollectorMutableModel value, JsonData jsonData)
        {
            jsonData[ENTITY_ID] = value.BuildingID;
            jsonData[PRODUCTED_AMOUNT] = value.ProducedAmount;
            jsonData[COLLECTION_TIMESTAMP] = value.CollectionTimestamp.ToString();
            jsonData[CONFIG_ID] = value.ConfigID;
        }

        public CollectorMutableModel Deserialize(JsonData jsonData)
        {
            // ID, StateType and CurrencyType are not set here; only BuildingID receives the stored
            // ID.
            var model = new CollectorMutableModel
            {
                BuildingID = jsonData.GetByKey(ENTITY_ID).TryInt(),
                CollectionTimestamp = jsonData.GetByKey(COLLECTION_TIMESTAMP).TryDateTime(),
                ProducedAmount = jsonData.GetByKey(PRODUCTED_AMOUNT).TryInt(),
                ConfigID = jsonData.GetByKey(CONFIG_ID).TryInt()
            };

            return model;
        }
    }
}
