/*
 * Reads an entity's view settings from one JSON row: its type, its size, and two level-keyed path
 * tables built from columns whose names match Prefab(n) or Sprite(n). Both parsers share one
 * request object with reusable key and value lists. After each successful parse, the table is
 * copied out and the lists are cleared before the next parse. Serialize writes nothing.
 */
using System.Collections.Generic;
using Assets.Scripts.serialization.universal;
using jalnemex.core.collections;
using jalnemex.core.extensions;
using jalnemex.core.serialization;
using LitJson;

namespace jalnemex.strategy.entity
{
    public class EntityViewModelSerializer : Assets.Scripts.serialization.universal.ISerializer<EntityViewImmutableModel>
    {

        protected KeyValueCsvParser PrefabParser;
        protected KeyValueCsvParser SpriteParser;

        protected KeyValueCsvParser.Request<int, string> Request;

        public EntityViewModelSerializer()
        {
            PrefabParser = new KeyValueCsvParser("Prefab\\((\\d+)\\)");
            SpriteParser = new KeyValueCsvParser("Sprite\\((\\d+)\\)");

            this.Request = new KeyValueCsvParser.Request<int, string>()
            {
                Keys = new List<int>(),
                Values = new List<string>(),
                ValueParser = StringParser,
                KeyParser = int.TryParse,
            };
        }

        /// <summary>
        /// Accepts only a non-empty JSON string. Null, non-string and empty values are rejected and
        /// leave value null.
        /// </summary>
        private bool StringParser(JsonData jsonData, out string value)
        {
            value = null;

            if (jsonData == null || !jsonData.IsString)
            {
                return false;
            }

            var extracted = jsonData.TryString();
            if (extracted.IsNullOrEmpty())
            {
                return false;
            }

            value = extracted;
            return true;
        }

        public void Serialize(EntityViewImmutableModel value, JsonData jsonData)
        {
        }

        public EntityViewImmutableModel Deserialize(JsonData jsonData)
        {
            var resultModel = new EntityViewImmutableModel();

            resultModel.Type = jsonData.StringtoEnum<EntityType>("EntityType");
            // A missing or non-integer Size reads as 0.
            resultModel.Size = jsonData.GetByKey("Size").TryInt(0);

            var status = PrefabParser.Parse(jsonData, Request);
            if (status)
            {
                // The lists are cleared right after this copy, so the sprite parse below starts
                // from empty key and value lists.
                resultModel.PrefabPath = new ReadOnlyDictionary<int, string>(Request.Keys, Request.Values);
                Request.Keys.Clear();
                Request.Values.Clear();

            }

            status = SpriteParser.Parse(jsonData, Request);
            if (status)
            {
                resultModel.SpritePath = new ReadOnlyDictionary<int, string>(Request.Keys, Request.Values);
                Request.Keys.Clear();
                Request.Values.Clear();
            }

            return resultModel;
        }
    }
}
