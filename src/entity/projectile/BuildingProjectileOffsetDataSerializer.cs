/*
 * Reads per-direction projectile offsets for an entity type from JSON. Keys matching "^Rotation
 * (.*)" are parsed as ints, and each value is a list of Vector2 offsets. The result also carries
 * an EntityType read from the "EntityType" field. Only reading is supported.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.serialization.universal;
using jalnemex.core.extensions;
using jalnemex.core.serialization;
using LitJson;
using UnityEngine;

namespace jalnemex.strategy.entity.projectile
{
    public class BuildingProjectileOffsetDataSerializer : ISerializer<ProjectileOffsetData>
    {
        protected KeyValueCsvParser keyValueCsvParser;
        protected const string EntityType = "EntityType";
        protected const string OffsetRegex = "^Rotation (.*)";
        /// <summary>
        /// One request is reused by every Deserialize call. Its Keys and Values are cleared after
        /// each call, whether parsing succeeded or failed.
        /// </summary>
        private KeyValueCsvParser.Request<int, List<Vector2>> request;

        public BuildingProjectileOffsetDataSerializer()
        {
            keyValueCsvParser = new KeyValueCsvParser(OffsetRegex);
            request = new KeyValueCsvParser.Request<int, List<Vector2>>()
            {
                Keys = new List<int>(),
                Values = new List<List<Vector2>>(),
                KeyParser = int.TryParse,
                ValueParser = ValueParser
            };
        }

        /// <summary>
        /// Splits on '/' and parses each piece with ';' as the separator, so "1;2/3;4" gives the
        /// pieces "1;2" and "3;4". Pieces that fail to parse are skipped. Returns false only for a
        /// null or empty value.
        /// </summary>
        private bool ValueParser(JsonData jsonData, out List<Vector2> value)
        {
            value = new List<Vector2>();
            string rawValue = jsonData.TryString();
            bool isNullorEmpty = rawValue.IsNullOrEmpty();
            if (isNullorEmpty)
            {
                return false;
            }
            var splitValues = rawValue.Split('/');
            foreach (string splitValue in splitValues)
            {
                Vector2 item;
                if (splitValue.Vector2FromString(';', out item))
                {
                    value.Add(item);
                }
            }
            return true;
        }

        public void Serialize(ProjectileOffsetData value, JsonData jsonData)
        {
            throw new NotSupportedException();
        }


        /// <summary>
        /// Returns null when the parser rejects the data.
        /// </summary>
        public ProjectileOffsetData Deserialize(JsonData jsonData)
        {
            ProjectileOffsetData result = null;
          
            bool isValid = keyValueCsvParser.Parse(jsonData, request);
            if (isValid)
            {
                result = new ProjectileOffsetData(request.Keys, request.Values);
                result.EntityType = jsonData.StringtoEnum<EntityType>(BuildingProjectileOffsetDataSerializer.EntityType);
            }

            request.Keys.Clear();
            request.Values.Clear();
            return result;
        }
    }
}
