/*
 * Writes all purchase records as one text block. Each record becomes a row through the injected
 * row serializer, and the CSV parsing service joins the rows.
 */
using System.Collections.Generic;
using jalnemex.strategy.serialization;

namespace jalnemex.strategy.shield {
    public class ShieldPurchaseMutableSetModelSerializer : ISerializer<Dictionary<ShieldType, ShieldPurchaseMutableModel>, string> {

        #region api
        [Inject]
        public CSVFileParserService CSVFileParserService { get; set; }

        [Inject]
        public ISerializer<ShieldPurchaseMutableModel, string[]> TSerializer { get; set; }

        public string Serialize(Dictionary<ShieldType, ShieldPurchaseMutableModel> instances) {
            var dataList = new List<string[]>();
            // Rows follow the dictionary's enumeration order. The key is not written separately
            // because each record already carries its own shield type.
            foreach (var instance in instances)
            {
                dataList.Add(TSerializer.Serialize(instance.Value));
            }

            return CSVFileParserService.GetDataStringFromRowDataList(dataList);
        }
        #endregion
    }
}
