/*
 * Converts a PlayerModel to and from a LitJson object. Serialize writes one top-level object with
 * a fixed set of properties. DateTime values are stored as tick-count strings, and the view
 * counters as strings read back with TryInt. Enums are stored by name for stash items and by
 * integer for league and offer types. Deserialize applies each property only when its key is
 * present, so missing keys leave the model's current values, except for the stash, which falls
 * back to starter items. Most helpers refill the model's existing collections in place. The two
 * directions must agree on key names and value formats.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Assets.Scripts.serialization.universal;
using jalnemex.strategy.alliance;
using jalnemex.strategy.currency;
using jalnemex.strategy.league;
using jalnemex.strategy.playerStash;
using jalnemex.strategy.specialOffers;
using LitJson;
using strange.extensions.command.impl;

namespace jalnemex.strategy.player
{
    public class PlayerSerializer
    {
        /// <summary>
        /// These key names are shared by Serialize and Deserialize; renaming one makes existing
        /// saved data unreadable for that property.
        /// </summary>
        const String Key_Alliance = "Alliance";
        const String Key_TasksCompleted = "tasksCompleted";
        const String Key_ExplorationCache = "explorationCache";
        const String Key_League = "League";
        const String Key_StashInventory = "stashInventory";

        /// <summary>
        /// These keys are reused inside nested objects: stash items, the league, and the key/value
        /// entries of both offer dictionaries.
        /// </summary>
        const String Key_Type = "Type";
        const String Key_Currency = "Currency";
        const String Key_Key = "Key";
        const String Key_Value = "Value";
        const String Key_Amount = "Amount";
        
        const String Key_ChatLastSeen = "ChatLastSeen";
        const String Key_InventoryHintShownCount = "InventoryHintShownCount";
        const String Key_InventoryUnseenCount = "InventoryUnseenCount";
        const String Key_RateUsShownCount = "RateUsShownCount";
        const String Key_SpecializedOfferNext = "SpecializedOfferNext";
        const String Key_SpecialOffers = "SpecialOffers";
        const String Key_TutorialCompleted = "TutorialCompleted";
        const String Key_VipUnlocked = "VipUnlocked";
        const String Key_TasksCollectible = "TasksCollectible";

        
        /// <summary>
        /// Writes a single JSON object and returns it as a string. Each helper either writes its
        /// own property name (tasks, exploration cache, stash, league) or expects the name to be
        /// written just before it is called (alliance, both offer maps).
        /// </summary>
        public static String Serialize(PlayerModel player)
        {
            StringBuilder stringBuilder = new StringBuilder();
            JsonWriter writer = new JsonWriter(stringBuilder);
            
            writer.WriteObjectStart();
            
            // Tasks completed
            SerializeTasks(writer, player.TasksCompleted);
            SerializeTasksCollectible(writer, player.TasksCollectible);
            // Explore cache
            SerializeExploreCache(writer, player.ExploreCache);
            // Stash
            SerializeStashInventory(writer, player.StashInventory);
            // League
            SerializePlayerLeague(writer, player.League);
            // Alliance
            writer.WritePropertyName(Key_Alliance);
            // A JSON property name must be followed by exactly one value, so AllianceSerializer is
            // expected to write one complete value here.
            AllianceSerializer.Serialize(writer, player.Alliance);
            //SpecialOffers
            writer.WritePropertyName(Key_SpecialOffers);
            SerializeSpecialOffers(writer, player.SpecialOffers);
            
            //ChatLastSeen
            writer.WritePropertyName(Key_ChatLastSeen);
            // Only the tick count is written, so the DateTimeKind is not stored; reading it back
            // with new DateTime(ticks) gives an Unspecified kind.
            writer.Write(player.ChatLastSeen.Ticks.ToString());
            
            //SpecializedOfferNext
            writer.WritePropertyName(Key_SpecializedOfferNext);
            SerializeSpecializedOffers(writer, player.SpecializedOfferNext);
            
            //HintShownCount
            writer.WritePropertyName(Key_InventoryHintShownCount);
            // The counter is written as a string, not a number; Deserialize reads it through
            // TryInt.
            writer.Write(player.InventoryShownCount.ToString());
            
            //InventoryUnseenCount
            writer.WritePropertyName(Key_InventoryUnseenCount);
            writer.Write(player.InventoryUnseenCount.ToString());
            
            //RateUsShownCount
            writer.WritePropertyName(Key_RateUsShownCount);
            writer.Write(player.RateUsShownCount.ToString());

            //Tutorial Completed
            writer.WritePropertyName(Key_TutorialCompleted);
            // Written as a JSON boolean and read with TryBool, unlike SpecialQuestSeen, which is
            // stored as text.
            writer.Write(player.TutorialCompleted);
            
            //Vip unlocked
            writer.WritePropertyName(Key_VipUnlocked);
            writer.Write(player.VipUnlocked);
            
            writer.WriteObjectEnd();

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Writes the completed task ids as a JSON array of strings under tasksCompleted, in the
        /// set's enumeration order.
        /// </summary>
        static void SerializeTasks(JsonWriter writer, HashSet<String> tasks)
        {
            writer.WritePropertyName(Key_TasksCompleted);
            writer.WriteArrayStart();
            foreach (String task in tasks)
                writer.Write(task);
            writer.WriteArrayEnd();
        }
        
        static void SerializeTasksCollectible(JsonWriter writer, HashSet<String> tasks)
        {
            writer.WritePropertyName(Key_TasksCollectible);
            writer.WriteArrayStart();
            foreach (String task in tasks)
                writer.Write(task);
            writer.WriteArrayEnd();
        }


        /// <summary>
        /// Writes a nested object holding LastUpdate, SpecialQuestSeen and the three task lists.
        /// DeserializeExploreTaskCache reads LastUpdate and the three lists without checking that
        /// they exist.
        /// </summary>
        static void SerializeExploreCache(JsonWriter writer, ExploreCache cache)
        {
            writer.WritePropertyName(Key_ExplorationCache);
            writer.WriteObjectStart();

            writer.WritePropertyName("LastUpdate");
            writer.Write(cache.LastUpdate.Ticks.ToString());
            
            writer.WritePropertyName("SpecialQuestSeen");
            // Boolean.ToString gives "True" or "False", and Boolean.Parse on load accepts those
            // strings.
            writer.Write(cache.SpecialQuestSeen.ToString());

            SerializeExploreCache(writer, cache.Daily, "Daily");
            SerializeExploreCache(writer, cache.Special, "Special");
            SerializeExploreCache(writer, cache.Vip, "Vip");

            writer.WriteObjectEnd();
        }

        /// <summary>
        /// Writes one named array of task objects; this overload is told apart from the one above
        /// by its parameter list.
        /// </summary>
        static void SerializeExploreCache(JsonWriter writer, List<ExploreTaskCache> tasks, String name)
        {
            writer.WritePropertyName(name);
            writer.WriteArrayStart();
            
            for (int i = 0; i < tasks.Count; i++)
            {
                ExploreTaskCache task = tasks[i];

                writer.WriteObjectStart();

                writer.WritePropertyName("Id");
                writer.Write(task.Id);
                
                writer.WritePropertyName("ExplorationId");
                writer.Write(task.ExplorationId);
                
                writer.WritePropertyName("Duration");
                // Duration is written as a JSON number, while EndTime just below is written as a
                // tick string.
                writer.Write(task.Duration);
                
                writer.WritePropertyName("EndTime");
                writer.Write(task.EndTime.Ticks.ToString());
                
                writer.WriteObjectEnd();
            }
            
            writer.WriteArrayEnd();
        }
        
        /// <summary>
        /// Stash Type and Currency are written as enum names and read back by name through
        /// EnumParser, so renaming an enum member breaks loading; Value and Amount are written as
        /// numbers.
        /// </summary>
        static void SerializeStashInventory(JsonWriter writer, List<StashItem> items)
        {
            writer.WritePropertyName(Key_StashInventory);
            writer.WriteArrayStart();

            foreach (StashItem item in items)
            {
                writer.WriteObjectStart();
                
                writer.WritePropertyName(Key_Type);
                writer.Write(item.Type.ToString());
                
                writer.WritePropertyName(Key_Currency);
                writer.Write(item.Currency.ToString());
                
                writer.WritePropertyName(Key_Value);
                writer.Write(item.Value);
                
                writer.WritePropertyName(Key_Amount);
                writer.Write(item.Amount);
                
                writer.WriteObjectEnd();
            }

            writer.WriteArrayEnd();
        }

        /// <summary>
        /// The league type is written as its integer value, and AllTimeBestTrophies is stored under
        /// the key AllTimeTrophies, which DeserializePlayerLeague reads back.
        /// </summary>
        static void SerializePlayerLeague(JsonWriter writer, PlayerLeagueModel model)
        {
            writer.WritePropertyName(Key_League);
            writer.WriteObjectStart();
            
            writer.WritePropertyName(Key_Type);
            writer.Write((Int32)model.Current.Type);
            
            writer.WritePropertyName("Division");
            writer.Write(model.Current.Division);
            
            writer.WritePropertyName("Trophies");
            writer.Write(model.Trophies);
            
            writer.WritePropertyName("AllTimeTrophies");
            writer.Write(model.AllTimeBestTrophies);
            
            
            writer.WriteObjectEnd();
        }

        /// <summary>
        /// The dictionary is written as an array of {Key, Value} objects, with each value's end
        /// time as a tick string; the property name is written by the caller.
        /// </summary>
        public static void SerializeSpecialOffers(JsonWriter writer, Dictionary<String, DateTime> specialOffers)
        {
            writer.WriteArrayStart();
            
            foreach (var offer in specialOffers)
            {
                writer.WriteObjectStart();
                
                writer.WritePropertyName(Key_Key);
                writer.Write(offer.Key);
                
                writer.WritePropertyName(Key_Value);
                writer.Write(offer.Value.Ticks.ToString());
                
                writer.WriteObjectEnd();
            }
            
            writer.WriteArrayEnd();
        }
        
        /// <summary>
        /// Same layout as SerializeSpecialOffers, but the enum key is written as its integer value
        /// and cast back on load.
        /// </summary>
        public static void SerializeSpecializedOffers(JsonWriter writer, Dictionary<SpecialOfferType, DateTime> offers)
        {
            writer.WriteArrayStart();
            
            foreach (var offer in offers)
            {
                writer.WriteObjectStart();
                
                writer.WritePropertyName(Key_Key);
                writer.Write((Int32)offer.Key);
                
                writer.WritePropertyName(Key_Value);
                writer.Write(offer.Value.Ticks.ToString());
                
                writer.WriteObjectEnd();
            }
            
            writer.WriteArrayEnd();
        }

        
        /// <summary>
        /// Expects data to be a JSON object. Each section is read only if its key exists. A
        /// malformed tick string makes long.Parse throw, which stops the remaining steps, while the
        /// steps already done stay applied.
        /// </summary>
        public static void Deserialize(PlayerModel player, JsonData data)
        {
            ICollection<String> keys = data.Keys;
            
            if(keys.Contains(Key_TasksCompleted))
                player.TasksCompleted = DeserializeTasks(player,data[Key_TasksCompleted]);
            if(keys.Contains(Key_TasksCollectible))
                DeserializeTasksCollectible(player.TasksCollectible,data[Key_TasksCollectible]);

            if(keys.Contains(Key_ExplorationCache))
                DeserializeExploreTaskCache(player,data[Key_ExplorationCache]);
            
            if(keys.Contains(Key_League))
                DeserializePlayerLeague(player,data[Key_League]);
            
            if (keys.Contains(Key_StashInventory))
                player.StashInventory = DeserializeStashInventory(player, data[Key_StashInventory]);
            else
                player.StashInventory = DeserializeStashInventory(player, null);

            if (keys.Contains(Key_ChatLastSeen))
                player.ChatLastSeen = new DateTime(long.Parse(data[Key_ChatLastSeen].TryString()));
            
            if(keys.Contains(Key_SpecializedOfferNext))
                DeserializeSpecializedOffers(player.SpecializedOfferNext,data[Key_SpecializedOfferNext]);

            if (keys.Contains(Key_SpecialOffers))
                DeserializeSpecialOffers(player, data[Key_SpecialOffers]);

            if(keys.Contains(Key_InventoryHintShownCount))
                player.InventoryShownCount = data[Key_InventoryHintShownCount].TryInt();

            if(keys.Contains(Key_InventoryUnseenCount))
                player.InventoryUnseenCount = data[Key_InventoryUnseenCount].TryInt();
            
            if(keys.Contains(Key_RateUsShownCount))
                player.RateUsShownCount = data[Key_RateUsShownCount].TryInt();
            
            if(keys.Contains(Key_TutorialCompleted))
                player.TutorialCompleted = data[Key_TutorialCompleted].TryBool();

            if(keys.Contains(Key_VipUnlocked))
                player.VipUnlocked = data[Key_VipUnlocked].TryBool();
        }

        /// <summary>
        /// Clears the model's existing set and refills it; null data leaves it empty. Duplicate ids
        /// collapse into a single entry.
        /// </summary>
        public static HashSet<String> DeserializeTasks(PlayerModel player, JsonData jsonData)
        {
            HashSet<String> tasks = player.TasksCompleted;
            tasks.Clear();

            if (jsonData != null)
            {
                // For a JSON string element, ToString returns the string itself.
                for (int i = 0; i < jsonData.Count; i++)
                    tasks.Add(jsonData[i].ToString());
            }

            return tasks;
        }

        public static void DeserializeTasksCollectible(HashSet<String> tasks, JsonData jsonData)
        {
            tasks.Clear();

            if (jsonData != null)
            {
                for (int i = 0; i < jsonData.Count; i++)
                    tasks.Add(jsonData[i].ToString());
            }
        }

        /// <summary>
        /// Only SpecialQuestSeen is optional here; LastUpdate and the Daily, Special and Vip lists
        /// are read without a key check.
        /// </summary>
        static void DeserializeExploreTaskCache(PlayerModel player, JsonData jsonData)
        {
            ExploreCache cache = player.ExploreCache;
            cache.LastUpdate = new DateTime(long.Parse(jsonData["LastUpdate"].ToString()));

            if (jsonData.Keys.Contains("SpecialQuestSeen"))
            {
                cache.SpecialQuestSeen = Boolean.Parse(jsonData["SpecialQuestSeen"].ToString());
            }
            
            DeserializeExploreTasks(cache.Daily, jsonData["Daily"]);
            DeserializeExploreTasks(cache.Special, jsonData["Special"]);
            DeserializeExploreTasks(cache.Vip, jsonData["Vip"]);
        }

        /// <summary>
        /// A new league model replaces the current one only when data is present; with null data
        /// the existing league is kept.
        /// </summary>
        static void DeserializePlayerLeague(PlayerModel player, JsonData jsonData)
        {
            PlayerLeagueModel league = new PlayerLeagueModel();
            if (jsonData != null)
            {
                league.Current = LeagueAddress.Get((LeagueType)jsonData.GetByKey(Key_Type).TryInt(), jsonData.GetByKey("Division").TryInt());
                
                league.Trophies = jsonData.GetByKey("Trophies").TryInt();
                league.AllTimeBestTrophies = jsonData.GetByKey("AllTimeTrophies").TryInt();
                    
                player.League = league;
            }
        }
        
        
        /// <summary>
        /// Clears the target list first, then appends tasks in their JSON order.
        /// </summary>
        static void DeserializeExploreTasks(List<ExploreTaskCache> buffer, JsonData tasks)
        {
            buffer.Clear();
            for (int i = 0; i < tasks.Count; i++)
            {
                JsonData task = tasks[i];

                ExploreTaskCache taskCache = new ExploreTaskCache
                {
                    ExplorationId = task["ExplorationId"].TryString(),
                    Id = task["Id"].TryString(),
                    Duration = task["Duration"].TryInt(),
                    EndTime = new DateTime(long.Parse(task["EndTime"].TryString()))
                };
                
                buffer.Add(taskCache);
            }
        }

        /// <summary>
        /// Works on the model's own list. With data, the list is replaced by the parsed items. With
        /// null, it is reset to two starter items, each of type Custom with Amount 3 and Value 500:
        /// one paying Gold and one paying Water.
        /// </summary>
        public static List<StashItem> DeserializeStashInventory(PlayerModel player, JsonData jsonData)
        {
            List<StashItem> items = player.StashInventory;
            if (jsonData != null)
            {
                items.Clear();
                for (int i = 0; i < jsonData.Count; i++)
                {
                    var item = new StashItem();
                    item.Type = EnumParser.Default.GetEnumElementFromName<StashType>(jsonData[i].GetByKey(Key_Type).ToString());
                    item.Currency = EnumParser.Default.GetEnumElementFromName<CurrencyType>(jsonData[i].GetByKey(Key_Currency).ToString());
                    item.Amount = jsonData[i].GetByKey(Key_Amount).TryInt();
                    item.Value = jsonData[i].GetByKey(Key_Value).TryInt();
                    
                    items.Add(item);
                }
            }
            else
            {
                items.Clear();
                var item1 = new StashItem();
                item1.Type = StashType.Custom;
                item1.Currency = CurrencyType.Gold;
                item1.Amount = 3;
                item1.Value = 500;
                StashItem item2 = new StashItem();
                item2.Type = StashType.Custom;
                item2.Currency = CurrencyType.Water;
                item2.Amount = 3;
                item2.Value = 500;
                items.Add(item1);
                items.Add(item2);
            }
            return items;
        }

        /// <summary>
        /// Rebuilds the model's offer map, keeping only offers whose end time is later than the
        /// current local time; an offer that ended a second ago is dropped. items must not be null,
        /// since Count is read directly, and a duplicate key makes Add throw.
        /// </summary>
        public static void DeserializeSpecialOffers(PlayerModel player, JsonData items)
        {
            Dictionary<String, DateTime> specialOffers = player.SpecialOffers;
            specialOffers.Clear();
            for (int i = 0; i < items.Count; i++)
            {
                JsonData item = items[i];
                String key = item[Key_Key].TryString();
                DateTime value = new DateTime(long.Parse(item[Key_Value].TryString()));

                if (value > DateTime.Now)
                {
                    specialOffers.Add(key, value);
                }
            }

        }
        /// <summary>
        /// Clears the map, then adds entries until any entry fails. The catch ends the loop but
        /// keeps the entries already added: if the third entry has a bad tick string, the first two
        /// remain. A duplicate key also ends the loop this way.
        /// </summary>
        public static void DeserializeSpecializedOffers(Dictionary<SpecialOfferType, DateTime> offers, JsonData items)
        {
            offers.Clear();
            try
            {

                for (int i = 0; i < items.Count; i++)
                {
                    JsonData item = items[i];
                    SpecialOfferType key = (SpecialOfferType)item[Key_Key].TryInt();
                    DateTime value = new DateTime(long.Parse(item[Key_Value].TryString()));

                    offers.Add(key, value);

                }
            }
            catch (Exception)
            {
                
            }
        }
    }
}
