/*
 * Army camp configuration. ArmyCampImmutableModel reads a CSV row of a level count followed by one
 * capacity per level. ArmyCampSetModel.Initialize loads two resources: the description file, which
 * must hold exactly one data row, and a two-column table mapping entity types to full-dialog
 * types. Initialize depends on injected services, so it must run after injection.
 */
using UnityEngine;

using System.Collections.Generic;

using jalnemex.strategy.entity;
using jalnemex.strategy.entity.controller;

using System.Text;

namespace jalnemex.strategy.entity.armyCamp
{
    public class ArmyCampImmutableModel
    {
        enum EntryColumns
        {
            LevelCount = 0,
            LevelSpecificDataStart = 1
        }

        /// <summary>
        /// Example: the row "3,10,20,30" gives LevelCount 3 and Capacities [10,20,30]. A row
        /// shorter than 1 + LevelCount columns throws IndexOutOfRangeException.
        /// </summary>
        public ArmyCampImmutableModel(string[] entry)
        {
            LevelCount = int.Parse(entry[(int)EntryColumns.LevelCount]);

            int startColumn = (int)EntryColumns.LevelSpecificDataStart;
            Capacities = new List<int>();

            for(int i = 0; i < LevelCount; i++)
            {
                Capacities.Add(int.Parse(entry[startColumn]));
                startColumn++;
            }
        }

        int LevelCount { get; set; }
        public List<int> Capacities { get; set; }

        #region Public Functions

        public int GetCapacity(int level)
        {
            // Levels are zero-based; for three levels, GetCapacity(2) is 30, while 3 or -1 gives
            // 0.
            return level >= 0 && level < LevelCount ? Capacities[level] : 0;
        }

        internal int GetMaxCapacity()
        {
            // Returns the last level's capacity; with no levels the list is empty and the index
            // throws.
            return Capacities[Capacities.Count - 1];
        }

        #endregion

        /// <summary>
        /// For the example row this produces "3 10,20,30," with a trailing comma.
        /// </summary>
        public override string ToString()
        {
            StringBuilder strBuilder = new StringBuilder();

            foreach(float capacity in Capacities)
            {
                strBuilder.Append(capacity).Append(",");
            }

            string capacitiesString = strBuilder.ToString();
            strBuilder.Remove(0, strBuilder.Length);

            return string.Format("{0} {1}", LevelCount, capacitiesString);
        }
    }

    /* the entire set model object, and immutable descriptions container */
    public class ArmyCampSetModel
    {
        [Inject]
        public CSVFileParserService CSVFileParserService { get; set; }

        [Inject]
        public jalnemex.strategy.services.ResourceLoaderService ResourceLoaderService { get; set; }

        [Inject]
        public EnumParser EnumParser { get; set; }

        public ArmyCampImmutableModel ArmyCampDescription;

        public Dictionary<EntityType, DialogType> EntityTypeToFullDialogType;

        public void Initialize()
        {
            // The header flag is set, as for the second resource below.
            List<string[]> rows = this.CSVFileParserService.GetRowDataListFromDataString(ResourceLoaderService.LoadFile(global::jalnemex.strategy.strings.ResourceType.ArmyCampDescriptions), true); // 2nd parm :: bool headerExists
            ParseArmyCampDescription(rows);

            rows = this.CSVFileParserService.GetRowDataListFromDataString(ResourceLoaderService.LoadFile(global::jalnemex.strategy.strings.ResourceType.ArmyCampFullDialog), true); // 2nd parm :: bool headerExists
            ParseArmyCampFullDialogs(rows);
        }

        private void ParseArmyCampDescription(List<string[]> list)
        {
            // Any other row count logs a warning and leaves ArmyCampDescription as it was, null if
            // never set.
            if(list.Count == 1)
            {
                ArmyCampDescription = new ArmyCampImmutableModel(list[0]);
            }
            else
            {
                Debug.LogWarning("ArmyCampSetModel:: ParseArmyCampDescription:: Support for multiple descriptions necessary.");
            }            
        }

        private void ParseArmyCampFullDialogs(List<string[]> list)
        {
            // The dictionary is replaced on each call; column 0 names the entity type and column 1
            // the dialog type.
            EntityTypeToFullDialogType = new Dictionary<EntityType, DialogType>();

            foreach (string[] row in list)
            {
                EntityType entityType = this.EnumParser.GetEnumElementFromName<EntityType>(row[0]);
                DialogType dialogType = this.EnumParser.GetEnumElementFromName<DialogType>(row[1]);
                // A repeated entity type makes Add throw.
                EntityTypeToFullDialogType.Add(entityType, dialogType);
            }
        }
    }
}
