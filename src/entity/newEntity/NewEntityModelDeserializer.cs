/*
 * Turns CSV text into a NewEntityModel, reading each row's type name, count and new flag in the
 * column order of EntryColumns. The overload that takes an instance replaces that model's
 * dictionary rather than merging into it, and it leaves Total untouched.
 */
using System.Collections.Generic;
using jalnemex.strategy.serialization;
using strange.extensions.injector;
using strange.extensions.injector.api;
using UnityEngine;

namespace jalnemex.strategy.entity.newEntity
{
    public class NewEntityModelDeserializer : IDeserializer<NewEntityModel, string>
    {
        #region Injeted

		[Inject] public CSVFileParserService CSVFileParserService { get; set; }
		[Inject] public EnumParser EnumParser { get; set; }
        #endregion

        public NewEntityModel Deserialize(string data)
        {
            var instance = new NewEntityModel();
            Deserialize(data, instance);
            return instance;
        }

        public void Deserialize(string data, NewEntityModel instance)
        {
            var rowData = CSVFileParserService.GetRowDataListFromDataString(data);
            var entryData = new Dictionary<EntityType, NewEntityMutableModel>();
            
            foreach (var row in rowData)
            {
                EntityType type =
                    EnumParser.GetEnumElementFromName<EntityType>(row[(int) EntryColumns.Type]);
                // int.Parse and bool.Parse throw on malformed text, so one bad row aborts the
                // whole read.
                var entry = new NewEntityMutableModel(type, int.Parse(row[(int) (EntryColumns.Count)]), bool.Parse(row[(int) (EntryColumns.IsNew)]));
                // Dictionary.Add throws if the same type appears in two rows.
                entryData.Add(type, entry);
            }

            instance.NewEntities = entryData;
        }


        /// <summary>
        /// Member order gives each column's index: Type 0, Count 1, IsNew 2.
        /// </summary>
        private enum EntryColumns
        {
            Type,
            Count,
            IsNew
        }
    }
}
