/*
 * Writes each reward as one CSV line per price under a header line, and reads rows back by
 * grouping them on their LeagueAddress. The Stream overloads wrap the stream in a StreamWriter or
 * StreamReader and dispose it, which also closes the stream. Reading goes from the TextReader
 * through GetCsvJsonData to the JsonData overload.
 */
using System.Collections.Generic;
using System.IO;
using Assets.Scripts.serialization.universal;
using jalnemex.strategy.core.commerce;
using jalnemex.strategy.currency;
using LitJson;

namespace jalnemex.strategy.league
{
    /// <summary>
    /// Reads league bonus rewards from CSV rows "LeagueType,Division,CurrencyType,Amount", one row a
    /// currency; the rows of one league and division make one reward.
    /// </summary>
    public class LeagueBonusRewardCollectionSerializer : ICollectionSerializer<LeagueBonusReward>
    {
        public const string Key_LeagueType = "LeagueType";
        public const string Key_Division = "Division";
        public const string Key_CurrencyType = "CurrencyType";
        public const string Key_Amount = "Amount";

        public void Serialize(IList<LeagueBonusReward> input, Stream stream)
        {
            using (var writer = new StreamWriter(stream))
            {
                Serialize(input, writer);
            }
        }

        public void Serialize(IList<LeagueBonusReward> input, TextWriter writer)
        {
            // The header names must match the Key_ constants, because reading looks up each field
            // by these names.
            writer.WriteLine(string.Join(",", Key_LeagueType, Key_Division, Key_CurrencyType, Key_Amount));
            for (int i = 0; i < input.Count; i++)
            {
                var reward = input[i];
                for (int j = 0; j < reward.Price.Count; j++)
                {
                    var price = reward.Price[j];
                    // For example, one reward with two prices writes two lines that have the same
                    // league type and division and differ only in currency and amount.
                    writer.WriteLine(string.Join(",", reward.Address.Type, reward.Address.Division, price.Type, price.Amount));
                }
            }
        }

        public void Deserialize(IList<LeagueBonusReward> output, Stream stream)
        {
            using (var reader = new StreamReader(stream))
            {
                Deserialize(output, reader);
            }
        }

        public void Deserialize(IList<LeagueBonusReward> output, TextReader reader)
        {
            Deserialize(output, reader.GetCsvJsonData(','));
        }

        public void Deserialize(IList<LeagueBonusReward> output, IEnumerable<JsonData> buffer)
        {
            // Keyed by address, so rows for the same league and division land in one reward even
            // when they are not next to each other.
            var rewards = new Dictionary<LeagueAddress, LeagueBonusReward>();
            foreach (var data in buffer)
            {
                var address = LeagueAddress.Get(data.StringtoEnum<LeagueType>(Key_LeagueType), data.GetByKey(Key_Division).TryInt(0));
                LeagueBonusReward reward;
                if (!rewards.TryGetValue(address, out reward))
                {
                    reward = new LeagueBonusReward { Address = address };
                    rewards.Add(address, reward);
                    // Added to the output when first created, so the output order follows each
                    // address's first row; later rows add prices to this same object.
                    output.Add(reward);
                }

                // Prices are never merged, so two rows with the same currency for one address
                // become two separate prices.
                reward.Price.Add(new Price
                {
                    Type = data.StringtoEnum<CurrencyType>(Key_CurrencyType),
                    Amount = data.GetByKey(Key_Amount).TryInt(0)
                });
            }
        }
    }
}
