/*
 * Builds a MapModel from three CSV strings: data[0] holds background image paths, data[1] the tile
 * grid and data[2] the placement mask. CSVFileParserService parses each into rows, and the
 * matching Deserialize method sizes and fills the model's arrays. Only the background is parsed
 * with ignoreFirst set to true.
 */
using System.Collections.Generic;
using jalnemex.strategy.serialization;

namespace jalnemex.strategy.scene.map
{
    public class MapModelDeserializer : IDeserializer<MapModel, List<string>>
    {
        [Inject] public CSVFileParserService CSVFileParserService { get; set; }

        /// <summary>
        /// Creates a fresh model and fills it; data needs at least three entries or indexing
        /// throws.
        /// </summary>
        public MapModel Deserialize(List<string> data)
        {
            MapModel instance = new MapModel();
            Deserialize(data, instance);
            return instance;
        }

        public void Deserialize(List<string> data, MapModel instance)
        {
            List<string[]> backgroundList =
                this.CSVFileParserService.GetRowDataListFromDataString(data[0], ignoreFirst: true);

            DeserializeBackground(backgroundList, instance);

            List<string[]> tileList =
                this.CSVFileParserService.GetRowDataListFromDataString(data[1], ignoreFirst: false);

            DeserializeTiles(tileList, instance);

            List<string[]> maskList =
                this.CSVFileParserService.GetRowDataListFromDataString(data[2], ignoreFirst: false);

            DeserializePlacementMask(maskList, instance);
        }

        /// <summary>
        /// ColumnCount is set from the width of the first row and RowCount from the CSV row count.
        /// The grid is then filled as y * ColumnCount + x.
        /// </summary>
        public void DeserializeTiles(List<string[]> data, MapModel instance)
        {
            // data must hold at least one row; rows shorter than the first leave their trailing
            // cells at zero.
            instance.ColumnCount = data[0].Length;
            instance.RowCount = data.Count;
            // Equals the cell count; a 20 × 15 map gives 300.
            instance.MovementOrderOffset = instance.ColumnCount * instance.RowCount;

            // Every cell starts empty (-1) until UpdateEntityMask places entities.
            instance.EntityMask = new int[instance.ColumnCount * instance.RowCount];
            for (int i = 0; i < instance.EntityMask.Length; i++)
            {
                instance.EntityMask[i] = -1;
            }

            // The selection grid doubles the resolution on each axis and so needs four times the
            // cells; a 20 × 15 map gives a 40 × 30 selection grid of 1200 entries.
            instance.SelectionColumnCount = instance.ColumnCount * 2;
            instance.SelectionRowCount = instance.RowCount * 2;

            instance.SelectionMask = new int[instance.ColumnCount * instance.RowCount * 4];
            for (int i = 0; i < instance.SelectionMask.Length; i++)
            {
                instance.SelectionMask[i] = -1;
            }

            // TypeMask starts at zero; FillEntityMaskArea writes entity types into it.
            instance.TypeMask = new int[instance.ColumnCount * instance.RowCount];
            instance.Tiles = new int[instance.ColumnCount * instance.RowCount];
            int index = 0;

            for (int y = 0; y < data.Count; y++)
            {
                for (int x = 0; x < data[y].Length; x++)
                {
                    index = (y * instance.ColumnCount) + x;

                    // int.Parse throws FormatException on a non-numeric cell.
                    instance.Tiles[index] = int.Parse(data[y][x]);
                }
            }
        }

        /// <summary>
        /// Dimensions come from the row count and the first row's width, independent of the map
        /// grid; values are stored row-major by PlacementMaskColumnCount.
        /// </summary>
        public void DeserializePlacementMask(List<string[]> data, MapModel instance)
        {
            instance.PlacementMaskRowCount = data.Count;

            instance.PlacementMaskColumnCount = data[0].Length;

            instance.PlacementMask = new int[instance.PlacementMaskColumnCount * instance.PlacementMaskRowCount];

            int index = 0;

            for (int y = 0; y < data.Count; y++)
            {
                for (int x = 0; x < data[y].Length; x++)
                {
                    index = (y * instance.PlacementMaskColumnCount) + x;

                    instance.PlacementMask[index] = int.Parse(data[y][x]);
                }
            }
        }

        /// <summary>
        /// Reuses an existing background model and clears its paths, so a repeated load replaces
        /// entries rather than adding to them. Each row needs a numeric key in column 0 and a path
        /// in column 1; Dictionary.Add throws on a duplicate key.
        /// </summary>
        public void DeserializeBackground(List<string[]> data, MapModel instance)
        {
            if (instance.BackgroundModel == null)
            {
                instance.BackgroundModel = new MapBackgroundModel();
            }

            if (instance.BackgroundModel.ImagePaths == null)
            {
                instance.BackgroundModel.ImagePaths = new Dictionary<int, string>();
            }
            else
            {
                instance.BackgroundModel.ImagePaths.Clear();
            }

            foreach (string[] backgroundData in data)
            {
                instance.BackgroundModel.ImagePaths.Add(int.Parse(backgroundData[0]), backgroundData[1]);
            }
        }
    }
}
