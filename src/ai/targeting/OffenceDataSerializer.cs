/*
 * Reads one offence configuration row from JSON into an OffenceData; writing is not supported.
 * Scalar columns map straight to enum or integer fields, and the target and favourite columns
 * found by regex are folded into TargetType flags. Damage multiplier columns are parsed into a
 * lookup keyed by target type. Temporary lists come from pools and are returned before the method
 * ends.
 */
using System;
using System.Globalization;
using Assets.Scripts.serialization.universal;
using jalnemex.core.collections;
using jalnemex.core.extensions;
using jalnemex.core.pools;
using jalnemex.core.serialization;
using jalnemex.strategy.entity;
using LitJson;


namespace jalnemex.strategy.ai.targeting
{
    public class OffenceDataSerializer : ISerializer<OffenceData>
    {
        public const string EntityType = "EntityType";
        public const string ProjectileType = "ProjectileType";
        public const string ID = "ID";
        public const string Range = "Range";
        /// <summary>
        /// TargetType needs a numeric suffix, as in TargetType1, while the favourite and damage
        /// multiplier patterns also match the bare column name.
        /// </summary>
        public const string TargetTypeRegex = "^TargetType(\\d+)$";
        public const string FavTargetRegex = "^FavouriteTargetType(\\d+)?$";
        public const string DamageMultiplierRegex = "^DamageMultiplier(\\d+)?$";

        private readonly RowCollectionCsvParser targetTypeParser;
        private readonly RowCollectionCsvParser favTypeParser;
        private readonly RowCollectionCsvParser damageMultiplierParser;

        public OffenceDataSerializer()
        {
            targetTypeParser = new RowCollectionCsvParser(TargetTypeRegex);
            favTypeParser = new RowCollectionCsvParser(FavTargetRegex);
            damageMultiplierParser = new RowCollectionCsvParser(DamageMultiplierRegex);
        }

        public void Serialize(OffenceData value, JsonData jsonData)
        {
            throw new NotSupportedException();
        }

        public OffenceData Deserialize(JsonData jsonData)
        {
            var result = new OffenceData();
            result.EntityType = jsonData.StringtoEnum<EntityType>(EntityType);
            result.ID = (int)jsonData.GetByKey(ID).TryInt();
            result.PreferredTarget = jsonData.FillFlags<TargetType>(favTypeParser);
            result.TargetType = jsonData.FillFlags<TargetType>(targetTypeParser);
            result.ProjectileType = jsonData.StringtoEnum<EntityType>(ProjectileType);
            result.Range = jsonData.StringtoEnum<TargetRange>(Range);

            // Each collected entry is expected to be a type name and a number separated by a
            // semicolon.
            var keys = ListPool<string>.Allocate();
            damageMultiplierParser.Parse(jsonData, keys);
            if (!keys.IsNullOrEmpty())
            {
                var types = ListPool<TargetType>.Allocate();
                var ammounts = ListPool<float>.Allocate();

                for (int i = 0; i < keys.Count; i++)
                {
                    var key = keys[i];
                    var pair = key.Split(';');
                    // Entries with no semicolon, or with more than one, are skipped.
                    if (pair.Length == 2)
                    {
                        var entityTypeString = pair[0];
                        var multiplierString = pair[1];
                        var entityType = EnumParser.Default.GetEnumElementFromName<TargetType>(entityTypeString);
                        float multiplier;
                        // Parsing uses the invariant culture with thousands separators allowed, so
                        // '1,250.5' becomes 1250.5. An entry is kept only if the number parses and
                        // the name maps to a type other than None.
                        if (float.TryParse(multiplierString, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out multiplier) && entityType != TargetType.None)
                        {
                            types.Add(entityType);
                            ammounts.Add(multiplier);
                        }
                    }
                }


                // Types and amounts are added in pairs, so the two lists have equal length; with
                // no valid pair, Multipliers keeps its default value.
                if (!types.IsNullOrEmpty() && !ammounts.IsNullOrEmpty())
                {
                    result.Multipliers = new ReadOnlyDictionary<TargetType, float>(types, ammounts, null, reverseMapping: true);
                }

                ListPool<float>.Free(ref ammounts);
                ListPool<TargetType>.Free(ref types);
            }
            ListPool<string>.Free(ref keys);
            return result;
        }
    }
}
