/*
 * Turns a JSON row into BombDefenceData; reading only, as Serialize throws. The type is parsed by
 * name from the EntityType field. The integers the row parser extracts for DamagePerAttackRegex
 * become gold prices in the order returned, so a price's list position is the level index that
 * GetPrice uses.
 */
using Assets.Scripts.serialization.universal;
using jalnemex.core.pools;
using jalnemex.core.serialization;
using jalnemex.strategy.currency;
using jalnemex.strategy.core.commerce;
using LitJson;
using System.Collections.Generic;


namespace jalnemex.strategy.entity.defence
{
    public class BombDefenceDataSerializer : ISerializer<BombDefenceData>
    {
        #region Consts
        public const string EntityType = "EntityType";
        public const string DamagePerAttackRegex = @"^Re-arm\(Level(\d+)\)$";
        #endregion Consts

        private readonly RowCollectionCsvParser priceParser;


        public BombDefenceDataSerializer()
        {
            priceParser = new RowCollectionCsvParser(DamagePerAttackRegex);
        }

        public void Serialize(BombDefenceData value, JsonData jsonData)
        {
            throw new System.NotSupportedException();
        }

        public BombDefenceData Deserialize(JsonData jsonData)
        {
            var newEntry = new BombDefenceData
            {
                EntityType = EnumParser.Default.GetEnumElementFromName<EntityType>(jsonData.GetByKey(BombDefenceDataSerializer.EntityType).ToString())
            };


            // The pooled list is copied into new Price objects before it is freed, so the entry
            // keeps no reference to pooled storage.
            var valueProperties = ListPool<int>.Allocate();
            var valueFound = priceParser.Parse(jsonData, valueProperties);

            var prices = new List<Price>();
            for (var i = 0; i < valueProperties.Count; i++)
            {
                var newValue = valueProperties[i];
                prices.Add(new Price
                {
                    Amount = newValue,
                    Type = CurrencyType.Gold
                });
            }

            newEntry.Prices = prices;

            ListPool<int>.Free(ref valueProperties);
            return newEntry;
        }
    }
}
