/*
 * Writes the cached special offers as JSON with LitJson and reads back an offer's count and stash
 * sections. Serialize produces the outer object and loops over the model's offers. SerializeOffer
 * writes each offer's fields and its content sections. The two public Deserialize overloads read
 * the counts and stash-item shapes that SerializeCounts and SerializeStashItems write. The same
 * key constants are used on both sides, so a stash item's four keys round-trip.
 */
using System.Collections.Generic;
using System.Text;
using Assets.Scripts.serialization.universal;
using jalnemex.strategy.currency;
using jalnemex.strategy.playerStash;
using LitJson;

namespace jalnemex.strategy.specialOffers
{
    /// <summary>
    /// Writes the offers cache in the form SpecialOffersService.Load and AddOffer read back:
    /// {"PingTime": date, "Offers": [offer, …]}, each offer with its texts, Type and Theme by name,
    /// ValidUntil as a round-trip date, Duration, and its contents under "Offers". Also reads the
    /// content sections of an offer.
    /// </summary>
    public static class SpecialOffersSerializer
    {
        /// <summary>
        /// These keys are shared by the stash writer and reader. Changing one breaks reading of
        /// caches written before the change.
        /// </summary>
        const string Key_Type = "Type";
        const string Key_Currency = "Currency";
        const string Key_Value = "Value";
        const string Key_Amount = "Amount";

        public static string Serialize(SpecialOffersModel model)
        {
            StringBuilder stringBuilder = new StringBuilder();
            JsonWriter writer = new JsonWriter(stringBuilder);

            writer.WriteObjectStart();
            writer.WritePropertyName("PingTime");
            // The "o" format keeps the full date and offset, so it round-trips exactly.
            writer.Write(model.PingTime.ToString("o"));
            writer.WritePropertyName("Offers");
            writer.WriteArrayStart();
            // Offers come out in the dictionary's enumeration order. Nothing here sorts them.
            foreach (var offer in model.Dictionary.Values)
            {
                SerializeOffer(writer, offer);
            }
            writer.WriteArrayEnd();
            writer.WriteObjectEnd();

            return stringBuilder.ToString();
        }

        static void SerializeOffer(JsonWriter writer, SpecialOffer offer)
        {
            writer.WriteObjectStart();
            WriteString(writer, "ID", offer.ID);
            // Type and Theme are written by enum name, not number, so the names are what must
            // still parse on reading.
            WriteString(writer, "Type", offer.Type.ToString());
            WriteString(writer, "Title", offer.Title);
            WriteString(writer, "Subtitle", offer.Subtitle);
            WriteString(writer, "Subtitle2", offer.Subtitle2);
            WriteString(writer, "ImageUrl", offer.ImageUrl);
            WriteString(writer, "ImageUrlSmall", offer.ImageUrlSmall);
            WriteString(writer, "Discount", offer.Discount);
            WriteString(writer, "ValidUntil", offer.ValidUntil.ToString("o"));
            writer.WritePropertyName("Duration");
            // Duration is written as a raw value, not as a string.
            writer.Write(offer.Duration);
            WriteString(writer, "Theme", offer.Theme.ToString());

            writer.WritePropertyName("Offers");
            writer.WriteObjectStart();
            // Sections are written in SortingOrder, so reading them back gives the same order.
            foreach (var section in offer.Offers.SortingOrder)
            {
                // Each section name maps to different JSON keys. "Resources" becomes Gold, Water
                // and Gems; "SpeedTokens" becomes "Speedups"; "Stash" becomes "StashInventory". A
                // name not listed writes nothing.
                switch (section)
                {
                    case "Resources":
                        writer.WritePropertyName("Gold");
                        writer.Write(offer.Offers.Gold);
                        writer.WritePropertyName("Water");
                        writer.Write(offer.Offers.Water);
                        writer.WritePropertyName("Gems");
                        writer.Write(offer.Offers.Gems);
                        break;
                    case "SpeedTokens":
                        writer.WritePropertyName("Speedups");
                        SerializeCounts(writer, offer.Offers.Speedups);
                        break;
                    case "Stash":
                        writer.WritePropertyName("StashInventory");
                        SerializeStashItems(writer, offer.Offers.StashItems);
                        break;
                    case "VipPoints":
                        writer.WritePropertyName("VipPointInventory");
                        SerializeCounts(writer, offer.Offers.VipPoints);
                        break;
                    case "VipSubscriptions":
                        writer.WritePropertyName("VipSubscription");
                        SerializeCounts(writer, offer.Offers.VipSubscriptions);
                        break;
                }
            }
            writer.WriteObjectEnd();

            writer.WriteObjectEnd();
        }

        static void WriteString(JsonWriter writer, string key, string value)
        {
            writer.WritePropertyName(key);
            writer.Write(value);
        }

        /// <summary>
        /// Written as a JSON object of name to count. An empty dictionary gives {}.
        /// </summary>
        static void SerializeCounts(JsonWriter writer, Dictionary<string, int> counts)
        {
            writer.WriteObjectStart();
            foreach (var entry in counts)
            {
                writer.WritePropertyName(entry.Key);
                writer.Write(entry.Value);
            }
            writer.WriteObjectEnd();
        }

        /// <summary>
        /// Each item becomes an object with the four constant keys. Type and Currency are written
        /// as enum names.
        /// </summary>
        static void SerializeStashItems(JsonWriter writer, List<StashItem> items)
        {
            writer.WriteArrayStart();
            foreach (var item in items)
            {
                writer.WriteObjectStart();
                WriteString(writer, Key_Type, item.Type.ToString());
                WriteString(writer, Key_Currency, item.Currency.ToString());
                writer.WritePropertyName(Key_Value);
                writer.Write(item.Value);
                writer.WritePropertyName(Key_Amount);
                writer.Write(item.Amount);
                writer.WriteObjectEnd();
            }
            writer.WriteArrayEnd();
        }

        /// <summary>
        /// Adds the counts of an object such as {"Token1": 2} to the dictionary; a key already there
        /// takes the new count.
        /// </summary>
        public static void Deserialize(JsonData data, Dictionary<string, int> counts)
        {
            foreach (var key in data.Keys)
            {
                // A key already in the dictionary is overwritten, never summed. Each value goes
                // through TryInt.
                counts[key] = data[key].TryInt();
            }
        }

        /// <summary>
        /// Adds the items of an array of {"Type", "Currency", "Value", "Amount"} objects, types and
        /// currencies by name.
        /// </summary>
        public static void Deserialize(JsonData data, List<StashItem> items)
        {
            // Items are appended to the given list, which is not cleared first. Reading into a
            // non-empty list keeps its earlier items.
            for (int i = 0; i < data.Count; i++)
            {
                var item = new StashItem();
                // The names are parsed back through EnumParser, matching the ToString names the
                // writer used.
                item.Type = EnumParser.Default.GetEnumElementFromName<StashType>(data[i][Key_Type].ToString());
                item.Currency = EnumParser.Default.GetEnumElementFromName<CurrencyType>(data[i][Key_Currency].ToString());
                item.Value = data[i][Key_Value].TryInt();
                item.Amount = data[i][Key_Amount].TryInt();
                items.Add(item);
            }
        }
    }
}
