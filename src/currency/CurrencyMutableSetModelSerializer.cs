/*
 * Flattens the currency dictionary into one CSV text. Each value becomes a row through the
 * injected row serializer, and the rows are joined by the CSV parser service.
 */
using jalnemex.strategy.currency.controller;
using jalnemex.strategy.serialization;
using System.Collections.Generic;

namespace jalnemex.strategy.currency
{
    public class CurrencyMutableSetModelSerializer : ISerializer<Dictionary<CurrencyType, CurrencyMutableModel>, string>
    {
        [Inject]
        public CSVFileParserService CSVFileParserService { get; set; }

        [Inject]
        public ISerializer<CurrencyMutableModel, string[]> TSerializer { get; set; }

        public string Serialize(Dictionary<CurrencyType, CurrencyMutableModel> instances)
        {
            List<string[]> temp = new List<string[]>();

            // Rows follow the dictionary's enumeration order. Keys are not written separately,
            // because each row already carries its own type name.
            foreach (var model in instances)
            {
                temp.Add(TSerializer.Serialize(model.Value));
            }

            return CSVFileParserService.GetDataStringFromRowDataList(temp);
        }
    }
}
