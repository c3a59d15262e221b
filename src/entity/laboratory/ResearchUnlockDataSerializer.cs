/*
 * Reads ResearchUnlockData rows from JSON config data, while Serialize throws
 * NotSupportedException. Each row yields its research type from the ResearchType field. It also
 * yields a table built from every column whose header matches the parser's pattern, keyed by the
 * number in that header.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.serialization.universal;
using jalnemex.core.collections;
using jalnemex.core.serialization;
using LitJson;

namespace jalnemex.strategy.entity.laboratory
{
    public class ResearchUnlockDataSerializer : ISerializer<ResearchUnlockData>
    {
        private readonly KeyValueCsvParser parser;
        private readonly KeyValueCsvParser.Request<int, int> request;

        public ResearchUnlockDataSerializer()
        {
            // The capture group takes the digits of a header such as "Max Research Level (Level
            // 3)" as the key, here 3.
            parser = new KeyValueCsvParser("Max Research Level \\(Level (\\d+)\\)");
            request = new KeyValueCsvParser.Request<int, int>
            {
                Keys = new List<int>(),
                Values = new List<int>(),
                KeyParser = int.TryParse,
                ValueParser = (JsonData data, out int value) =>
                {
                    // Always reports success, so cells are converted by TryInt rather than
                    // rejected.
                    value = data.TryInt();
                    return true;
                }
            };
        }

        public void Serialize(ResearchUnlockData value, JsonData jsonData)
        {
            throw new NotSupportedException();
        }

        public ResearchUnlockData Deserialize(JsonData jsonData)
        {
            var value = new ResearchUnlockData();
            value.ResearchType = jsonData.StringtoEnum<ResearchType>("ResearchType");
            parser.Parse(jsonData, request);
            value.MaxLevels = new ReadOnlyDictionary<int, int>(request.Keys, request.Values, null, true);
            // The request's lists are shared by every call and are cleared after each row, so the
            // next Deserialize starts with them empty.
            request.Keys.Clear();
            request.Values.Clear();
            return value;
        }
    }
}
