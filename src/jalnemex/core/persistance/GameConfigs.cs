/*
 * Holds the game's config repositories, each keyed by a hash of a value type plus an optional
 * binding key, and looks values up by that hash. Get and GetValue find the entry and return null
 * when it is missing or has the wrong type. Loading goes one of three ways. Load lets each
 * repository read its own source. LoadFromSingleResources feeds the i-th element of one merged
 * JSON resource to the i-th repository. LoadFromSingle streams one config.json token by token, one
 * array per flat repository. For the last two, the order of AddRepository calls must match the
 * order of the data in the file.
 */
using System.Collections;
using System.Collections.Generic;
using jalnemex.core.collections;
using jalnemex.core.repositories;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;
using ICrossContextInjectionBinder = strange.extensions.injector.api.ICrossContextInjectionBinder;

namespace jalnemex.core.persistance
{
    public class GameConfigs
    {
        /// <summary>
        /// Keyed by each entry's TypeHashCode. The loaders also walk it by index, so insertion
        /// order decides which file data a repository receives.
        /// </summary>
        public readonly UnindexedComponentRepository<GameConfigEntry, int> Repositories;
        
        public GameConfigs()
        {
            Repositories = new UnindexedComponentRepository<GameConfigEntry, int>(
                x => x.TypeHashCode, IntEqualityComparer.Default
            );
        }

        public void AddRepository(GameConfigEntry repo)
        {
            Repositories.Add(repo);
        }

        /// <summary>
        /// Returns null both when no entry has this hash and when the entry is not a
        /// GameConfigEntry&lt;TValue, TKey&gt;, so a wrong TKey looks like a missing config.
        /// </summary>
        public TValue Get<TValue, TKey>(TKey key, object bindingKey = null)
            where TValue : class, IHaveID
        {
            var hashType = GameConfigEntry.GetHashTypeCode(typeof(TValue), bindingKey);
            var begin = Repositories.FindByKey(hashType);
            if (!(begin is GameConfigEntry<TValue, TKey> repo))
            {
                return null;
            }
        
            return repo.Get(key);
        }

        /// <summary>
        /// Uses the entry's untyped Get, then converts with as, so a stored value of another type
        /// yields null instead of throwing.
        /// </summary>
        public TValue Get<TValue>(object key, object bindingKey = null)
            where TValue : class, IHaveID
        {
            var hashType = GameConfigEntry.GetHashTypeCode(typeof(TValue), bindingKey);
            var begin = Repositories.FindByKey(hashType);
            if (!(begin is GameConfigEntry repo))
            {
                return null;
            }
            var value = repo.Get(key);
            return value as TValue;
        }
        
        /// <summary>
        /// Looks up by type hash alone and asks the entry for a null key. The result is converted
        /// with as, so a type mismatch gives null.
        /// </summary>
        public TValue GetValue<TValue>(object bindingKey = null)
            where TValue : class
        {
            var hashType = GameConfigEntry.GetHashTypeCode(typeof(TValue), bindingKey);
            var begin = Repositories.FindByKey(hashType);
            if (begin is null)
            {
                return null;
            }
            return begin.Get(null) as TValue;
        }
        
        public void Bind(ICrossContextInjectionBinder binder)
        {
            for (int i = 0; i < Repositories.Count(); i++)
            {
                var repository = Repositories[i];
                repository.Bind(binder);
            }
        }

        public void Load()
        {
            for (int i = 0; i < Repositories.Count(); i++)
            {
                var repository = Repositories[i];
                repository.Load();
            }
        }

        /// <summary>
        /// Pairs data with repositories by position. With 3 repositories and a file holding 2
        /// elements, the third repository is not loaded. Extra elements in the file are ignored.
        /// </summary>
        public void LoadFromSingleResources()
        {
            var resource = Resources.Load<TextAsset>($"data/config_merged");
            var all = JsonMapper.ToObject(resource.text);
            for (int i = 0; i < Repositories.Count(); i++)
            {
                var repository = Repositories[i];
                if (all.Count > i)
                {
                    var data = all[i];
                    repository.Load(GetChildren(data));
                }
            }
        }
        
        /// <summary>
        /// Lazily yields only the children that are JsonData and skips anything else the
        /// enumeration produces.
        /// </summary>
        protected IEnumerable<JsonData> GetChildren(JsonData data)
        {
            foreach (object datum in (IEnumerable) data)
            {
                JsonData jsonData = datum as JsonData;
                if (jsonData != null)
                    yield return jsonData;
            }
        }
        
        /// <summary>
        /// One JsonData object reused for every record GetOneConfig yields. It is cleared when the
        /// consumer asks for the next record, so values must be copied out before moving on.
        /// </summary>
        protected JsonData Buffer;
        /// <summary>
        /// Nesting depth within a record. A push on a nested ObjectStart or ArrayStart ends the
        /// field loop, and while it stays non-empty, the record loop too.
        /// </summary>
        protected Stack<JsonToken> History = new Stack<JsonToken>();

        /// <summary>
        /// Blocks the calling thread in a spin loop until the request for assets/config.json inside
        /// the archive at Application.dataPath completes, then parses the text with a streaming
        /// JsonReader.
        /// </summary>
        public void LoadFromSingle()
        {
            Buffer = new JsonData();
            Buffer.SetJsonType(JsonType.Object);

            string path = $"jar:file://{Application.dataPath}!/assets/config.json";
            UnityWebRequestAsyncOperation wc = UnityWebRequest.Get(path).SendWebRequest();
            while (!wc.isDone)
            {
            }

            var stream = new System.IO.StringReader(wc.webRequest.downloadHandler.text);
            JsonReader jsonReader = new JsonReader(stream);
            // Consumes the outer ArrayStart, so each flat repository below starts just before its
            // own inner array.
            jsonReader.Read();
            // Iterate to "array of array"
            for (int i = 0; i < Repositories.Count(); i++)
            {
                var repository = Repositories[i];
                // Repositories marked NotFlat load from their own source and consume no tokens.
                // The file therefore holds arrays only for flat repositories, in the same order.
                if (!repository.NotFlat)
                {
                    // The first read reaches the inner ArrayStart and the second the first
                    // record's ObjectStart. For [[{"a":1},{"a":2}]], the reader now sits on the
                    // ObjectStart of {"a":1}.
                    jsonReader.Read();
                    jsonReader.Read();
                    // GetOneConfig is an iterator, so nothing is read until Load enumerates it.
                    // Load must enumerate to the end, or the next repository starts reading
                    // mid-array.
                    var data = GetOneConfig(jsonReader);
                    repository.Load(data);
                }
                else
                {
                    repository.Load();
                }
            }
            
            jsonReader.Close();
        }

        private IEnumerable<JsonData> GetOneConfig(JsonReader jsonReader)
        {
            do
            {
                string propName = null;
                // Reads property/value pairs into Buffer until the record's ObjectEnd. propName
                // carries the name from a PropertyName token to the value token that follows it.
                while (jsonReader.Token != JsonToken.ObjectEnd && History.Count == 0)
                {
                    jsonReader.Read();
                    var value = jsonReader.Value;
                    switch (jsonReader.Token)
                    {
                        case JsonToken.Int:
                            Buffer[propName] = (int) value;
                            break;

                        case JsonToken.Long:
                            Buffer[propName] = (long) value;
                            break;

                        case JsonToken.Boolean:
                            Buffer[propName] = (bool) value;
                            break;

                        case JsonToken.Double:
                            Buffer[propName] = (double) value;
                            break;

                        case JsonToken.String:
                            if (propName == null)
                                Debug.Log(string.Empty);
                            Buffer[propName] = (string) value;
                            break;
                        case JsonToken.ObjectStart:
                            History.Push(jsonReader.Token);
                            break;

                        case JsonToken.PropertyName:
                            propName = (string) value;
                            break;

                        case JsonToken.ObjectEnd:
                            if (History.Count > 0)
                                History.Pop();
                            break;

                        case JsonToken.ArrayStart:
                            History.Push(jsonReader.Token);
                            break;

                        case JsonToken.ArrayEnd:
                            if (History.Count > 0)
                                History.Pop();
                            break;

                        case JsonToken.Null:
                            break;

                        default:
                            // Any token type not handled above aborts the whole load.
                            throw new System.ArgumentOutOfRangeException();
                    }
                }

                // Buffer is yielded only after the record's ObjectEnd.
                yield return Buffer;
                // Runs only after the consumer has finished with the yielded Buffer. The following
                // Read moves to the next record's ObjectStart or to the inner array's ArrayEnd,
                // which stops the outer loop.
                Buffer.Clear();
                History.Clear();
                jsonReader.Read();
            }
            // iterate in "array of array"
            while (jsonReader.Token != JsonToken.ArrayEnd && History.Count == 0);
        }
    }
}
