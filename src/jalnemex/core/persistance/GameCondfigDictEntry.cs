/*
 * Loads a group of items into the repository and, when getters are set, also copies them into an
 * external list and an external dictionary keyed by the key function. Both Load overloads add
 * every loaded item to Repository, append all of them to ListGetter's list, and try to add each
 * one to DictionaryGetter's dictionary. Loader has to be a GroupLoader<TValue>, since the cast
 * result is used directly.
 */
using System;
using System.Collections.Generic;
using jalnemex.core.pools;
using jalnemex.core.repositories;
using LitJson;
using strange.extensions.injector.api;

namespace jalnemex.core.persistance
{
    public class GameCondfigDictEntry<TValue, TKey> : GameConfigEntry<TValue, TKey> where TValue : class, IHaveID
    {
        private readonly Func<TValue, TKey> _func;
        private readonly IEqualityComparer<TKey> _comparer;
        public Func<Dictionary<TKey, TValue>> DictionaryGetter;
        public Func<List<TValue>> ListGetter;

        public GameCondfigDictEntry(Func<TValue, TKey> func, IEqualityComparer<TKey> comparer = null):base(func,comparer)
        {

            _func = func;

            _comparer = comparer ?? EqualityComparer<TKey>.Default;
        }

        public override void Load()
        {
            // The pooled list becomes the loader's Results for this call and goes back to the pool
            // at the end, after its items were copied out.
            var list = ListPool<TValue>.Allocate();
            var loader = Loader as GroupLoader<TValue>;

            loader.Results = list;
            loader.Load();

            Dictionary<TKey, TValue> dictionary = null;
            if (DictionaryGetter != null)
                dictionary = DictionaryGetter();

            if (ListGetter != null)
                ListGetter().AddRange(list);


            for (var i = 0; i < list.Count; i++)
            {
                var item = list[i];

                Repository.Add(item);
                if (dictionary != null)
                    try
                    {
                        // Dictionary.Add throws on a duplicate or null key; the catch logs it and
                        // moves on, so for two items with key K the dictionary keeps the first
                        // while Repository gets both.
                        dictionary.Add(_func(item), item);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e);
                    }
            }

            ListPool<TValue>.Free(ref list);
        }

        public override void Load(IEnumerable<JsonData> data)
        {
            var loader = Loader as GroupLoader<TValue>;
            // Reads loader.Results as the loader fills it here, not a pooled list.
            loader.Load(data);

            if (ListGetter != null)
                ListGetter().AddRange(loader.Results);



            Dictionary<TKey, TValue> dictionary = null;
            if (DictionaryGetter != null)
                dictionary = DictionaryGetter();
            for (var i = 0; i < loader.Results.Count; i++)
            {
                var item = loader.Results[i];

                Repository.Add(item);

                if (dictionary != null)
                    try
                    {
                        dictionary.Add(_func(item), item);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e);
                    }
            }
        }
    }
}
