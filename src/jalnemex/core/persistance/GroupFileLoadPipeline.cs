/*
 * Loads a list of T records through CollectionSerializer and appends them to Results. Records come
 * either from DataPath (a Resources text asset or a file under the persistent data path) or from
 * JSON records already parsed elsewhere. Dump turns the raw resource into JsonData records for a
 * caller-supplied buffer, choosing CSV or JSON parsing by serializer type. Results is never
 * cleared here, so loading twice duplicates the records.
 */
using System.IO;
using System.Collections.Generic;
using Assets.Scripts.serialization.universal;
using jalnemex.core.pools;
using jalnemex.strategy.league;
using LitJson;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace jalnemex.core.persistance
{
    public class GroupFileLoadPipeline<T> : GroupLoader<T>
        where T : IHaveID
    {
        public ICollectionSerializer<T> CollectionSerializer;
        public GroupFileLoadPipeline() { }

        public override void Load()
        {
            Load(DataPath);
        }

        /// <summary>
        /// Deserializes straight into Results. The JSON records come from a caller such as
        /// GameConfigs' merged loaders.
        /// </summary>
        public override void Load(IEnumerable<JsonData> data)
        {
            CollectionSerializer.Deserialize(
                Results,
                data
            );
        }

        public override bool IsReady()
        {
            return true;
        }

        /// <summary>
        /// Reads only from Resources, whatever DataPath.Type is, and returns false when the asset
        /// is missing. The listed CSV serializers get comma-separated parsing. A JSON deserializer
        /// with SkipWrappingObject set gets GetJsonData(true), and every other serializer gets
        /// GetJsonData(false).
        /// </summary>
        public override bool Dump(IList<JsonData> buffer)
        {
            var txt = Resources.Load<TextAsset>(DataPath.Path);
            if (!txt)
            {
                return false;
            }

            using (var e = new MemoryStream(txt.bytes))
            {
                using (var sr = new StreamReader(e))
                {
                    IEnumerable<JsonData> rawData;

                    {
                        switch (CollectionSerializer)
                        {
                            case CsvCollectionSerializer<T> _:
                            case LeagueBonusRewardCollectionSerializer _:
                                rawData = sr.GetCsvJsonData(',');
                                break;
                            case JsonCollectionDeserializer<T> jcd
                                when jcd.SkipWrappingObject:
                                rawData = sr.GetJsonData(true);
                                break;
                            default:
                                rawData = sr.GetJsonData(false);
                                break;
                        }
                    }

                    foreach (var child in rawData)
                    {
                        buffer.Add(child);
                    }
                }
            }

            return true;
        }
        
        /// <summary>
        /// Deserializes into a temporary list from ListPool, which is freed on every return path
        /// shown. A missing asset or file returns false and leaves Results unchanged.
        /// ResourceType.None reads nothing and returns true.
        /// </summary>
        protected bool Load(UnityPath unityPath)
        {
            // Retrieve data
            var buffer = ListPool<T>.Allocate();

            switch (unityPath.Type)
            {
                case UnityPath.ResourceType.Resources:
                    var txt = Resources.Load<TextAsset>(unityPath.Path);
                    if (!txt)
                    {
                        ListPool<T>.Free(ref buffer);
                        return false;
                    }

                    using (var e = new MemoryStream(txt.bytes))
                    {
                        CollectionSerializer.Deserialize(
                            buffer,
                            e
                        );
                    }

                    break;
                case UnityPath.ResourceType.PersistantDataPath:
                    if (!File.Exists(unityPath.Path))
                    {
                        ListPool<T>.Free(ref buffer);
                        return false;
                    }

                    using (var sr = File.OpenText(unityPath.Path))
                    {
                        CollectionSerializer.Deserialize(
                            buffer,
                            sr
                        );
                    }

                    break;
            }

            // Copy data to list.
            for (int i = 0, len = buffer.Count; i < len; i++)
            {
                Results.Add(buffer[i]);
            }

            ListPool<T>.Free(ref buffer);
            return true;
        }
    }
}
