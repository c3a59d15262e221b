/*
 * Converts a construction view model to and from a LitJson object. The entity type is stored by
 * enum name under "EntityType" and the prefab path under "Prefab Path".
 */
using System;
using Assets.Scripts.serialization.universal;
using jalnemex.strategy.currency;
using jalnemex.strategy.serialization;
using LitJson;
using UnityEngine;

namespace jalnemex.strategy.entity
{
    public class EntityConstructionDataSerializer : ISerializer<EntityConstructionViewImmutableModel>
    {
        /// <summary>
        /// Serialize and Deserialize both read these keys, so they must match the keys in already
        /// stored data.
        /// </summary>
        protected static string EntityType = "EntityType";
        protected static string PrefabPath = "Prefab Path";


        public EntityConstructionDataSerializer()
        {
        }


        public void Serialize(EntityConstructionViewImmutableModel value, JsonData jsonData)
        {
            jsonData[EntityType] = value.Type.ToString();
            jsonData[PrefabPath] = value.PrefabPath;
        }

        public EntityConstructionViewImmutableModel Deserialize(JsonData jsonData)
        {
            var data = new EntityConstructionViewImmutableModel();

            // The type is read back from its name string, which matches the ToString output
            // written by Serialize.
            data.Type = jsonData.StringtoEnum<EntityType>(EntityType);
            data.PrefabPath = jsonData.GetByKey(PrefabPath).TryString();

            return data;
        }
    }
}
