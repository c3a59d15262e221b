/*
 * Prepares pathfinding data. It reads a CSV of walkable footprints per entity type into
 * PathSeekerModel.EntityWalkableNodeMap and sizes PathSeeker to the map. It copies the grid
 * dimensions and entity mask from MapModel and fills NodeSearchFieldMap with one Node per tile.
 * The CSV is laid out in blocks: a row with a type and a size N starts N rows whose cells from
 * column 2 on hold the footprint values.
 */
using System.Collections.Generic;
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.services;
using strange.extensions.command.impl;
using jalnemex.strategy.strings;

namespace jalnemex.strategy.pathfinding.controller
{
    public class InitializePathSeekerModelCommand : Command
    {
        /// <summary>
        /// Column layout: 0 is the entity type, 1 is the footprint size, and footprint values start
        /// at column 2.
        /// </summary>
        private enum EntryColumns
        {
            EntityType,
            Size,
            NodeMapStartIndex
        }

        public InitializePathSeekerModelCommand()
        {
        }
		
        [Inject] public MapModel MapModel { get; set; }
	
        [Inject] public PathSeeker PathSeeker { get; set; }

        [Inject] public PathSeekerModel PathSeekerModel { get; set; }
        [Inject] public CSVFileParserService csvFileParserService { get; set; }

        [Inject] public ResourceLoaderService ResourceLoaderService { get; set; }

        [Inject]
        public EnumParser EnumParser { get; set; }

        public override void Execute()
        {
            List<string[]> walkableTileData =
                csvFileParserService.GetRowDataListFromDataString(ResourceLoaderService.LoadFile(ResourceType.EntityWalkableTileMap), true);
            ParseEntityWalkableTiles( walkableTileData );

            int rowCount = MapModel.RowCount;
            int columnCount = MapModel.ColumnCount;

            PathSeeker.Setup( columnCount, rowCount);
		
            PathSeekerModel.RowCount = rowCount;
            PathSeekerModel.ColumnCount = columnCount;
            PathSeekerModel.EntityMask = MapModel.EntityMask;

            // Indexed [column, row], the reverse of the row-then-column order of the loops below.
            PathSeekerModel.NodeSearchFieldMap = new Node[columnCount,rowCount];

            // create nodes
            for (var rowIndex = 0; rowIndex < rowCount; ++rowIndex)
            {
                for (var columnIndex = 0; columnIndex < columnCount; ++columnIndex)
                {
                    var node = new Node( columnIndex, rowIndex );
                    // Row-major tile number: with 10 columns, column 3 of row 2 gets 2 * 10 + 3 =
                    // 23.
                    int tileID = rowIndex * columnCount + columnIndex;
                    node.TileID = tileID;

                    PathSeekerModel.NodeSearchFieldMap[columnIndex,rowIndex] = node;
                }
            }
        }

        private void ParseEntityWalkableTiles( List<string[]> list )
        {
            int size = -1;
            int startIndex = -1;

            EntityType type = EntityType.None;
            int nodeMapStartIndex = (int) EntryColumns.NodeMapStartIndex;
            int[] nodeMap = null;
            PathSeekerModel.EntityWalkableNodeMap = new Dictionary<EntityType,int[]>();

            for (var index = 0; index < list.Count; ++index)
            {
                string[] cell = list[index];

                // A row with both its first cells filled starts a new block, and a fresh footprint
                // array is made for it.
                if( !string.IsNullOrEmpty( cell[0] ) && !string.IsNullOrEmpty( cell[1] ) )
                {
                    type = EnumParser.GetEnumElementFromName<EntityType>( cell[(int)EntryColumns.EntityType] );
                    size = int.Parse( cell[(int) EntryColumns.Size] );
                    nodeMap = new int[size * size];
                    startIndex = index;
                }

                // Despite the names, "column" steps through file rows and "row" through file
                // columns. For size 2, nodeMap[0] and nodeMap[1] come from the header row's
                // columns 2 and 3, and nodeMap[2] and nodeMap[3] from the next row. The footprint
                // is therefore stored row by row, as the file lays it out.
                for (var row = 0; row < size; row++)
                {
                    for (var column = 0; column < size; column++)
                    {
                        // ------> i
                        // |
                        // |
                        // v j
                        int nodeMapIndex = column * size + row;
                        string walkable = list[column + startIndex][row + nodeMapStartIndex];
                        // int.Parse throws FormatException on a blank or non-numeric footprint
                        // cell.
                        nodeMap[nodeMapIndex] = int.Parse( walkable );
                    }

                }

                if( type != EntityType.None )
                {
                    // Only the first block for each type is kept; later blocks for the same type
                    // are parsed and then dropped.
                    if( !PathSeekerModel.EntityWalkableNodeMap.ContainsKey( type ) )
                    {
                        PathSeekerModel.EntityWalkableNodeMap.Add( type, nodeMap );
                    }
                }
                // Skips the rest of the block: for a header at index 4 with size 3, index becomes
                // 6, and the loop's ++ moves to the next header at 7.
                index = index + size - 1;
            }
        }
    }
}
