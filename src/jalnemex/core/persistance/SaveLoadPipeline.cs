using System.Collections.Generic;
using System.IO;
using Assets.Scripts.serialization.universal;
using jalnemex.core.repositories;
using UnityEngine;

namespace jalnemex.core.persistance
{
    /// <summary>
    /// Fills Repository from DataPath, or from BackupPath when DataPath holds nothing yet, and
    /// writes Repository back to DataPath. A data file (IsDataFile) is shipped with the game and
    /// only read.
    /// </summary>
    public class SaveLoadPipeline<T> : ISaveLoadPipeline where T : IHaveID
    {
        public ICollectionSerializer<T> CollectionSerializer;
        public ICrudRepository<T> Repository;
        public UnityPath DataPath;
        public UnityPath BackupPath;
        public bool IsDataFile;

        /// <summary>
        /// Replaces the repository's contents with what the file holds.
        /// </summary>
        public void Load()
        {
            var items = new List<T>();
            if (!Read(CollectionSerializer, DataPath, items))
            {
                Read(CollectionSerializer, BackupPath, items);
            }

            Repository.Clear();
            for (int i = 0; i < items.Count; i++)
            {
                Repository.Add(items[i]);
            }
        }

        public void Save()
        {
            if (IsDataFile)
            {
                return;
            }

            Write(CollectionSerializer, DataPath, new List<T>(Repository.Items()));
        }

        /// <summary>
        /// Appends the file's entries to items. Returns false when there is no file to read: a
        /// missing resource or save file, or an empty path.
        /// </summary>
        internal static bool Read(ICollectionSerializer<T> serializer, UnityPath path, IList<T> items)
        {
            switch (path.Type)
            {
                case UnityPath.ResourceType.Resources:
                    var txt = Resources.Load<TextAsset>(path.Path);
                    if (!txt)
                    {
                        return false;
                    }

                    using (var stream = new MemoryStream(txt.bytes))
                    {
                        serializer.Deserialize(items, stream);
                    }
                    return true;
                case UnityPath.ResourceType.PersistantDataPath:
                    if (!File.Exists(path.Path))
                    {
                        return false;
                    }

                    using (var reader = File.OpenText(path.Path))
                    {
                        serializer.Deserialize(items, reader);
                    }
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Only the persistent data path is written; Resources are read-only at run time.
        /// </summary>
        internal static void Write(ICollectionSerializer<T> serializer, UnityPath path, IList<T> items)
        {
            if (path.Type != UnityPath.ResourceType.PersistantDataPath)
            {
                return;
            }

            using (var writer = File.CreateText(path.Path))
            {
                serializer.Serialize(items, writer);
            }
        }
    }
}
