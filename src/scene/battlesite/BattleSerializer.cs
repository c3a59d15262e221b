/*
 * Converts battle descriptions between BattleEntry objects and LitJson data. Serialize writes one
 * entry to a JSON string with JsonWriter, and the instance Deserialize maps a string back through
 * JsonMapper reflection. The static Deserialize overloads walk a parsed JsonData tree instead. The
 * array overload creates one BattleEntry per element, and the entry overload reads the scalar
 * fields and sizes the entity and loot arrays from the JSON counts. The two element overloads then
 * fill those arrays in place.
 */
using jalnemex.strategy.army;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using LitJson;
using System;
using System.Text;
using UnityEngine;
using Assets.Scripts.serialization.universal;

namespace jalnemex.strategy.scene.battlesite
{
    public class BattleSerializer
    {
        /// <summary>
        /// The static Deserialize overloads read these keys; Serialize uses only Key_Name,
        /// Key_Entities, Key_EntitiesLoot, Key_Id, Key_Type and Key_Amount.
        /// </summary>
        public const string Key_Id = "id";
        public const string Key_Name = "name";
        public const string Key_OpponentId = "opponentID";

        public const string Key_TrophyReward = "trophyReward";
        public const string Key_TrophyPenalty = "trophyPenalty";

        public const string Key_Entities = "entities";
        public const string Key_EntitiesLoot = "entityLoot";

        public const string Key_Type = "type";
        public const string Key_Amount = "amount";

        /// <summary>
        /// Writes, in this order, name, the two trophy values, an array of entity objects and an
        /// array of loot objects; opponentID is not written. Both arrays must be non-null because
        /// their Length is read, and an empty array is written as [].
        /// </summary>
        public string Serialize(BattleEntry model)
        {
            StringBuilder sb = new StringBuilder();
            JsonWriter writer = new JsonWriter(sb);
            writer.WriteObjectStart();

            writer.WritePropertyName(Key_Name);
            writer.Write(model.name);


            // Trophy values go under the literal keys "trophiesWon" and "trophiesLost", not under
            // Key_TrophyReward and Key_TrophyPenalty.
            writer.WritePropertyName("trophiesWon");
            writer.Write(model.trophyReward);
            writer.WritePropertyName("trophiesLost");
            writer.Write(model.trophyPenalty);

            writer.WritePropertyName(Key_Entities);
            writer.WriteArrayStart();
            for (int i = 0; i < model.entities.Length; i++)
            {
                var entity = model.entities[i];
                // Each entity is written as an object with separate x, y and level properties, and
                // its enum type is written as an integer.
                writer.WriteObjectStart();
                writer.WritePropertyName(Key_Id);
                writer.Write(entity.id);
                writer.WritePropertyName(Key_Type);
                writer.Write((int)entity.type);
                writer.WritePropertyName("x");
                writer.Write(entity.x);
                writer.WritePropertyName("y");
                writer.Write(entity.y);
                writer.WritePropertyName("level");
                writer.Write(entity.level);
                writer.WriteObjectEnd();
            }
            writer.WriteArrayEnd();

            writer.WritePropertyName(Key_EntitiesLoot);
            writer.WriteArrayStart();
            for (int i = 0; i < model.entityLoot.Length; i++)
            {
                var entityLoot = model.entityLoot[i];
                writer.WriteObjectStart();
                writer.WritePropertyName(Key_Id);
                writer.Write(entityLoot.id);
                writer.WritePropertyName(Key_Type);
                writer.Write((int)entityLoot.type);
                writer.WritePropertyName(Key_Amount);
                writer.Write(entityLoot.amount);
                writer.WriteObjectEnd();
            }
            writer.WriteArrayEnd();

            writer.WriteObjectEnd();

            return sb.ToString();
        }

        /// <summary>
        /// JsonMapper.ToObject matches JSON property names to BattleEntry member names, so this
        /// path does not use the Key_ constants.
        /// </summary>
        public BattleEntry Deserialize(string json)
        {
            BattleEntry model = JsonMapper.ToObject<BattleEntry>(json);

            return model;
        }

        /// <summary>
        /// entries must be at least items.Count long. Slot i is replaced by a new entry built from
        /// element i, and slots past items.Count are left as they were.
        /// </summary>
        public static void Deserialize(JsonData items, BattleEntry[] entries)
        {
            for (int i = 0; i < items.Count; i++)
            {
                JsonData data = items[i];
                BattleEntry entry = new BattleEntry();
                entries[i] = entry;
                Deserialize(data, entry);
            }
        }

        public static void Deserialize(JsonData data, BattleEntry entry)
        {
            entry.name = data[Key_Name].TryString();
            entry.opponentID = data[Key_OpponentId].TryString();
            entry.trophyReward = data[Key_TrophyReward].TryInt(0);
            entry.trophyPenalty = data[Key_TrophyPenalty].TryInt(0);
            // Both arrays are sized from the JSON counts before they are filled, because the
            // element overloads write by index and never grow an array.
            JsonData entriesData = data[Key_Entities];
            JsonData lootData = data[Key_EntitiesLoot];
            entry.entities = new BattleEntityEntry[entriesData.Count];
            entry.entityLoot = new BattleEntityLootEntry[lootData.Count];
            Deserialize(entriesData, entry.entities);
            Deserialize(lootData, entry.entityLoot);
        }

        /// <summary>
        /// Each element is one dash-separated string in the order id, type, level, x, y. For
        /// example, "7-2-3-10-14" gives id 7, type 2, level 3, x 10, y 14. Because '-' is the
        /// separator, no value can be negative. Fewer than five parts, or a part that is not
        /// numeric, makes the indexing or int.Parse throw.
        /// </summary>
        public static void Deserialize(JsonData items, BattleEntityEntry[] entities)
        {
            char[] split = new char[] { '-' };
            for (int i = 0; i < items.Count; i++)
            {
                string[] data = items[i].TryString().Split(split);
                BattleEntityEntry entity = new BattleEntityEntry()
                {
                    id = int.Parse(data[0]),
                    type = (EntityType)int.Parse(data[1]),
                    level = int.Parse(data[2]),
                    x = int.Parse(data[3]),
                    y = int.Parse(data[4])
                };
                entities[i] = entity;
            }
        }

        public static void Deserialize(JsonData items, BattleEntityLootEntry[] entityLoot)
        {
            for (int i = 0; i < items.Count; i++)
            {
                JsonData data = items[i];
                // Loot elements are objects with id, type and amount keys, and type holds a
                // CurrencyType as an integer.
                BattleEntityLootEntry entityLootEntry = new BattleEntityLootEntry()
                {
                    id = data[Key_Id].TryInt(0),
                    type = (CurrencyType)data[Key_Type].TryInt(0),
                    amount = data[Key_Amount].TryInt(0)
                };
                entityLoot[i] = entityLootEntry;
            }
        }
    }
}
