/*
 * Builds stash pack configuration models from LitJson rows, with the constants serving as column
 * keys. StashType and CurrencyType are parsed from their names through EnumParser, and Price and
 * Value are read with TryInt.
 */
using Assets.Scripts.serialization.universal;
using jalnemex.strategy.currency;
using LitJson;

namespace jalnemex.strategy.playerStash
{
    public class StashImmutableSerializer : ISerializer<StashImmutableModel>
    {
        public const string StashType = "StashType";
        public const string Name = "Name";
        public const string Description = "Description";
        /// <summary>
        /// The price column header includes the unit in parentheses, so the key must match it
        /// exactly.
        /// </summary>
        public const string Price = "Price(gems)";
        public const string Currency = "CurrencyType";
        public const string Value = "Value";
        public const string ID = "ID";

        public void Serialize(StashImmutableModel value, JsonData jsonData)
        {
            throw new System.NotImplementedException();
        }

        public StashImmutableModel Deserialize(JsonData jsonData)
        {
            StashImmutableModel model = new StashImmutableModel
            {
                Type = EnumParser.Default.GetEnumElementFromName<StashType>(jsonData.GetByKey(StashType).ToString()),
                Name = jsonData.GetByKey(Name).ToString(),
                Description = jsonData.GetByKey(Description).ToString(),
                Price = jsonData.GetByKey(Price).TryInt(),
                Value = jsonData.GetByKey(Value).TryInt(),
                Currency = EnumParser.Default.GetEnumElementFromName<CurrencyType>(jsonData.GetByKey(Currency).ToString())
            };

            return model;
        }
    }
}
