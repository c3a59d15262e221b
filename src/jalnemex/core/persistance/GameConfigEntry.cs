/*
 * Config entries that a loader fills and that then register their contents with a cross-context
 * injection binder. The base class has no-op Load, Bind and Get; GameConfigEntrySingle keeps one
 * value from a SingleLoader, and the generic GameConfigEntry fills a ComponentRepository from a
 * GroupLoader. Each constructor sets TypeHashCode from the value type and optional binding key.
 * Bind registers what the entry holds at that moment, so for the single entry Load has to run
 * first.
 */
using System;
using System.Collections.Generic;
using jalnemex.core.repositories;
using LitJson;
using strange.extensions.injector.api;

namespace jalnemex.core.persistance
{
    public class GameConfigEntry
    {
        /// <summary>
        /// Combined hash of the value type and binding key from GetHashTypeCode; entries with the
        /// same type and key get the same number.
        /// </summary>
        public int TypeHashCode;
        public bool NotFlat;

        public virtual ILoader Loader { get; set; }

        public virtual void Load()
        {
        }

        public virtual void Load(IEnumerable<JsonData> data)
        {
        }



        public virtual void Bind(ICrossContextInjectionBinder binder)
        {
        }

        public virtual object Get(object key)
        {
            return null;
        }

        /// <summary>
        /// Without a key the result is 17*23 + the type hash, that is 391 + the type hash; with a
        /// key that sum is multiplied by 23 and the key hash added. Overflow wraps in the default
        /// unchecked context.
        /// </summary>
        public static int GetHashTypeCode(Type type, object bindingKey)
        {
            int hash = 17;
            hash = hash * 23 + type.GetHashCode();

            if (bindingKey != null)
                hash = hash * 23 + bindingKey.GetHashCode();

            return hash;
        }
    }

    class GameConfigEntrySingle<T> : GameConfigEntry
    {
        public T Value;

        public object BindingKey;

        public GameConfigEntrySingle(object bindingKey = null)
        {
            BindingKey = bindingKey;
            TypeHashCode = GameConfigEntry.GetHashTypeCode(typeof(T), BindingKey);
        }

        public override void Load()
        {
            // Any other loader type, or none, leaves Value unchanged.
            var loader = Loader as SingleLoader<T>;

            if (loader != null)
            {
                loader.Load();
                Value = loader.Result;
            }
        }

        /// <summary>
        /// Binds the current Value, so a Load after Bind does not change what was registered.
        /// </summary>
        public override void Bind(ICrossContextInjectionBinder binder)
        {
            if (BindingKey == null)
                binder.Bind<T>().To(Value).CrossContext().ToSingleton();
            else
                binder.Bind<T>().To(Value).CrossContext().ToSingleton().Named(BindingKey);
        }

        public override object Get(object key)
        {
            // The key is ignored; the single value is returned for any key.
            return Value;
        }
    }

    public class GameConfigEntry<TValue, TKey> : GameConfigEntry where TValue : class, IHaveID
    {
        public object BindingKey;

        public GameConfigEntry(Func<TValue, TKey> func, IEqualityComparer<TKey> comparer = null, object bindingKey = null)
        {
            // The repository is keyed by func and compared with comparer; Load and Bind both work
            // on this same instance.
            var repository = new ComponentRepository<TValue, TKey>(func, comparer);

            Repository = repository;
            BindingKey = bindingKey;
            TypeHashCode = GameConfigEntry.GetHashTypeCode(typeof(TValue), bindingKey);
        }

        public virtual ComponentRepository<TValue, TKey> Repository { get; protected set; }

        public override void Load()
        {
            var list = jalnemex.core.pools.ListPool<TValue>.Allocate();

            var loader = Loader as GroupLoader<TValue>;

            // Without a GroupLoader nothing is added.
            if (loader != null)
            {
                loader.Results = list;
                loader.Load();

                for (var i = 0; i < list.Count; i++)
                {
                    var item = list[i];


                    Repository.Add(item);
                }
            }
        }

        public override void Load(IEnumerable<JsonData> data)
        {
            var loader = Loader as GroupLoader<TValue>;

            if (loader != null)
            {
                loader.Load(data);
                for (var i = 0; i < loader.Results.Count; i++)
                {
                    var item = loader.Results[i];
                        Repository.Add(item);
                }
            }
        }

        public virtual TValue Get(TKey key)
        {
            return Repository.GetByOwner(key);
        }

        public override object Get(object key)
        {
            // A null key, or a key of another type, fails the is test and yields null.
            if (key is TKey)
                return Repository.GetByOwner((TKey) key);

            return null;
        }

        public override void Bind(ICrossContextInjectionBinder binder)
        {
            if (BindingKey == null)
            {
                // Both interfaces resolve to the same repository; with a BindingKey they are
                // registered under that name instead.
                binder.Bind<IComponentRepository<TValue, TKey>>().To(Repository).ToSingleton().CrossContext();
                binder.Bind<IReadOnlyRepository<TValue>>().To(Repository).ToSingleton().CrossContext();
            }
            else
            {
                binder.Bind<IComponentRepository<TValue, TKey>>().To(Repository).ToName(BindingKey).ToSingleton()
                    .CrossContext();
                binder.Bind<IReadOnlyRepository<TValue>>().To(Repository).ToName(BindingKey).ToSingleton().CrossContext();
            }
        }
    }
}
