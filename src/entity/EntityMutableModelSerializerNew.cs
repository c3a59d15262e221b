/*
 * Writes an entity's ID, level, type and coordinates as named LitJson fields and rebuilds an
 * entity from them. Deserialize sets the logic state to Idle and leaves the view state and build
 * flags at their defaults, so those values are not kept across a round trip.
 */
using System;
using Assets.Scripts.serialization.universal;
using jalnemex.strategy.currency;
using jalnemex.strategy.serialization;
using LitJson;
using UnityEngine;

namespace jalnemex.strategy.entity
{
    public class EntityMutableModelSerializerNew : ISerializer<EntityMutableModel>
    {
        protected const string ID = "ID";
        protected const string Level = "Level";
        protected const string EntityType = "EntityType";
        protected const string CoordinateX = "CoordinateX";
        protected const string CoordinateY = "CoordinateY";

        public EntityMutableModelSerializerNew()
        {
        }

        public void Serialize(EntityMutableModel value, JsonData jsonData)
        {
			jsonData[ID] = value.ID;
			jsonData[Level] = value.Level;
			// The type is written as its integer value in string form, while Deserialize reads
			// this key back with TryInt.
			jsonData[EntityType] = ((int)value.Type).ToString();
			jsonData[CoordinateX] = value.Coordinates.x;
			jsonData[CoordinateY] = value.Coordinates.y;
		}

        public EntityMutableModel Deserialize(JsonData jsonData)
        {
			int id = jsonData.GetByKey(ID).TryInt();
			int level = jsonData.GetByKey(Level).TryInt();

			int intType = jsonData.GetByKey(EntityType).TryInt();
			// The cast accepts any integer, including one that matches no named EntityType.
			EntityType type = (EntityType)intType;
			float x = jsonData.GetByKey(CoordinateX).TryFloat();
			float y = jsonData.GetByKey(CoordinateY).TryFloat();
			var entityModel = new EntityMutableModel
			{
				ID = id,
				Coordinates = new Vector2(x, y), 
				Level = level,
				Type = type,
				EntityState = EntityStateType.Idle
			};

			return entityModel;
        }
    }
}
