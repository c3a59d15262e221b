/*
 * Builds a lookup of models keyed by EntityType from CSV text. CSVFileParserService splits the
 * text into rows, TDeserializer turns each row into a T, and each result is stored under its own
 * Type. Both injected properties must be set before Deserialize is called.
 */
using System;
using System.Collections.Generic;
using jalnemex.strategy.entity;
using UnityEngine;
using Random = UnityEngine.Random;

namespace jalnemex.strategy.serialization
{
    public class TypeableSetModelDeserializer<T> : IDeserializer<Dictionary<EntityType, T>, string> where T : ITypeable
	{
        [Inject] 
        public CSVFileParserService CSVFileParserService { get; set; }
        
        [Inject]
        public IDeserializer<T, string[]> TDeserializer { get; set; }

	    public virtual Dictionary<EntityType, T> Deserialize(string data)
		{
			List<string[]> rowDataList = CSVFileParserService.GetRowDataListFromDataString(data, true); //excludes headers
            Dictionary<EntityType, T> ModelByEntityType = new Dictionary<EntityType, T>(EntityTypeEqualityComparer.Default);
            T model;
            
            foreach (var rowData in rowDataList)
			{
                model = TDeserializer.Deserialize(rowData);
                // Dictionary.Add throws ArgumentException when two rows yield Types that
                // EntityTypeEqualityComparer treats as equal, so each type may appear only once in
                // the data.
                ModelByEntityType.Add(model.Type, model);
            }
            return ModelByEntityType;
		}

        public void Deserialize(string data, Dictionary<EntityType, T> instance)
        {
            throw new NotImplementedException();
        }
    }
}
