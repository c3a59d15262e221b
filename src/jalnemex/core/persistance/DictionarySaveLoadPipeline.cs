/*
 * Load reads the data file, tries the backup when that read reports failure, and then rebuilds
 * Repository keyed by _keySelector. Save writes Repository's values back to DataPath unless
 * IsDataFile is set. All public fields must be assigned before either method is called.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.serialization.universal;

namespace jalnemex.core.persistance
{
    /// <summary>
    /// SaveLoadPipeline for a plain dictionary: loaded entries are keyed by the given selector.
    /// </summary>
    public class DictionarySaveLoadPipeline<TKey, TValue> : ISaveLoadPipeline where TValue : IHaveID
    {
        private readonly Func<TValue, TKey> _keySelector;

        public ICollectionSerializer<TValue> CollectionSerializer;
        public IDictionary<TKey, TValue> Repository;
        public UnityPath DataPath;
        public UnityPath BackupPath;
        public bool IsDataFile;

        public DictionarySaveLoadPipeline(Func<TValue, TKey> keySelector)
        {
            _keySelector = keySelector;
        }

        public void Load()
        {
            var items = new List<TValue>();
            // If the first read returns false, the backup is read into the same list.
            if (!SaveLoadPipeline<TValue>.Read(CollectionSerializer, DataPath, items))
            {
                SaveLoadPipeline<TValue>.Read(CollectionSerializer, BackupPath, items);
            }

            // The repository is cleared even when both reads fail, which leaves it empty.
            Repository.Clear();
            for (int i = 0; i < items.Count; i++)
            {
                // Dictionary.Add throws if two loaded items give the same key.
                Repository.Add(_keySelector(items[i]), items[i]);
            }
        }

        public void Save()
        {
            // A data file is only ever loaded; Save never writes it.
            if (IsDataFile)
            {
                return;
            }

            SaveLoadPipeline<TValue>.Write(CollectionSerializer, DataPath, new List<TValue>(Repository.Values));
        }
    }
}
