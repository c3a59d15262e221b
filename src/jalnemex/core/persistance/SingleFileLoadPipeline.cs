/*
 * Loads a single T through Serializer, either from DataPath or from the first of a sequence of
 * parsed JSON records. Dump adds the whole parsed resource as one record, which is the shape
 * Load(IEnumerable<JsonData>) later consumes.
 */
using System.Collections.Generic;
using System.IO;
using LitJson;
using Assets.Scripts.serialization.universal;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace jalnemex.core.persistance
{
    public class SingleFileLoadPipeline<T> : SingleLoader<T>
    {
        public ISerializer<T> Serializer;

        public SingleFileLoadPipeline() { }

        public override void Load()
        {
            Load(DataPath);
        }

        /// <summary>
        /// Only the first element is deserialized and any later ones are ignored, matching Dump,
        /// which adds exactly one record.
        /// </summary>
        public override void Load(IEnumerable<JsonData> data)
        {
            var enumerable = data.GetEnumerator();
            enumerable.MoveNext();
            Result = Serializer.Deserialize(enumerable.Current);
        }

        public override bool IsReady()
        {
            return true;
        }


        /// <summary>
        /// Reads only from Resources, whatever DataPath.Type is. Returns false when the asset is
        /// missing and leaves the buffer untouched.
        /// </summary>
        public override bool Dump(IList<JsonData> buffer)
        {
            var txt = Resources.Load<TextAsset>(DataPath.Path);
            if (!txt)
            {
                return false;
            }

            var all = JsonMapper.ToObject(txt.text);
            buffer.Add(all);
            return true;
        }

        /// <summary>
        /// A missing asset or file returns false with Result unchanged. ResourceType.None falls
        /// through the switch and returns true without loading anything.
        /// </summary>
        protected bool Load(UnityPath unityPath)
        {
            // Retrieve data
            switch (unityPath.Type)
            {
                case UnityPath.ResourceType.Resources:
                    var txt = Resources.Load<TextAsset>(unityPath.Path);
                    if (!txt)
                    {
                        return false;
                    }

                    var all1 = JsonMapper.ToObject(txt.text);
                    Result = Serializer.Deserialize(all1);
                    break;
                case UnityPath.ResourceType.PersistantDataPath:
                    if (!File.Exists(unityPath.Path))
                    {
                        return false;
                    }
                    using (var sr = File.OpenText(unityPath.Path))
                    {
                        var all2 = JsonMapper.ToObject(sr);
                        Result = Serializer.Deserialize(all2);
                    }
                    break;
            }
            return true;
        }
    }
}
