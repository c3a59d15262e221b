/*
 * Fills an existing EntityBorderModel's Descriptions from CSV text. The first field of each row
 * names a CardinalPointType; the second field is passed, with that enum's integer value, to a new
 * TileImmutableViewModel keyed by the point type. Only the in-place overload is supported, and the
 * returning overload throws NotSupportedException.
 */
using jalnemex.strategy.serialization;
using System;
using System.Collections.Generic;

namespace jalnemex.strategy.scene.map
{
    public class EntityBorderModelDeserializer : IDeserializer<EntityBorderModel, String>
    {
        [Inject] public CSVFileParserService CSVFileParserService { get; set; }
        [Inject] public EnumParser EnumParser { get; set; }

        public EntityBorderModel Deserialize(String data)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The dictionary is built in full before it is assigned. If a row fails, for example
        /// because Dictionary.Add throws on a repeated point type, the model keeps its previous
        /// Descriptions.
        /// </summary>
        public void Deserialize(String data, EntityBorderModel instance)
        {
            List<String[]> rowDataList = CSVFileParserService.GetRowDataListFromDataString(data, true);

            Dictionary<CardinalPointType, TileImmutableViewModel> descriptions = new Dictionary<CardinalPointType, TileImmutableViewModel>();
            CardinalPointType cardinalPointType;
            TileImmutableViewModel tileImmutableViewModel;

            foreach (String[] rowData in rowDataList)
            {
                cardinalPointType = EnumParser.GetEnumElementFromName<CardinalPointType>(rowData[0]);
                tileImmutableViewModel = new TileImmutableViewModel((Int32)cardinalPointType, rowData[1]);
                descriptions.Add(cardinalPointType, tileImmutableViewModel);
            }

            instance.Descriptions = descriptions;
        }
    }
}
