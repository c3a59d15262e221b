/*
 * Tracks counts of newly gained entities per type and keeps a running Total in step with them.
 * AddItems merges entries, RemoveItem drops a type and subtracts its count, and the two queries
 * read from the dictionary. NewEntities must be assigned before any method is called, as the
 * deserializer does.
 */
using System.Collections.Generic;

namespace jalnemex.strategy.entity.newEntity
{
    public class NewEntityModel
    {
        public Dictionary<EntityType, NewEntityMutableModel> NewEntities;

        public int Total { get; set; }
        
        public void AddItems(Dictionary<EntityType, NewEntityMutableModel> newEntities)
        {
            foreach (var pair in newEntities)
            {
                var entry = pair.Value;

                // The entry is keyed by its own EntityType, not by the incoming dictionary key. A
                // repeated type adds to the stored Count, so adding 2 and then 3 of one type
                // stores 5.
                if (!NewEntities.ContainsKey(entry.EntityType))
                {
                    // The passed entry object itself is stored, so later merges for this type
                    // change its Count.
                    NewEntities.Add(entry.EntityType,entry);
                }
                else
                {
                    NewEntities[entry.EntityType].Count += entry.Count;
                }

                Total += entry.Count;
            }
        }

        public void RemoveItem(EntityType entityType)
        {
            if (NewEntities.ContainsKey(entityType))
            {
                var count = NewEntities[entityType].Count;
                NewEntities.Remove(entityType);
                Total -= count;
            }
        }

        /// <summary>
        /// Types with no entry count as not new.
        /// </summary>
        public bool IsNew(EntityType entityType)
        {
            var isNew = false;
            if (NewEntities.ContainsKey(entityType))
            {
                isNew = NewEntities[entityType].IsNew;
            }
            return isNew;
        }

        public int GetNewEntityCount(List<EntityType> entityList)
        {
            int countResult = 0;
            foreach (var entityType in entityList)
            {
                if (NewEntities.ContainsKey(entityType))
                {
                    var count = NewEntities[entityType].Count;
                    countResult += count;
                }
            }
            return countResult;
        }
    }
}
