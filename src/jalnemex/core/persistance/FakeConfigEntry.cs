/*
 * Config entry that loads nothing and exposes a repository assigned from outside through
 * BindingValue.
 */
using System;
using System.Collections.Generic;
using jalnemex.core.pools;
using jalnemex.core.repositories;
using LitJson;
using strange.extensions.injector.api;
using UnityEngine;

namespace jalnemex.core.persistance
{
    public class FakeConfigEntry<TValue, TKey> : GameConfigEntry<TValue, TKey> where TValue : class, IHaveID
    {
        public FakeConfigEntry(Func<TValue, TKey> func, IEqualityComparer<TKey> comparer = null) : base(func, comparer)
        {
        }

        public ComponentRepository<TValue, TKey> BindingValue { get; set; }

        /// <summary>
        /// Binds whatever BindingValue holds at call time to both repository interfaces as
        /// cross-context singletons, ignoring BindingKey and the Repository built by the base
        /// constructor.
        /// </summary>
        public override void Bind(ICrossContextInjectionBinder binder)
        {

            binder.Bind<IComponentRepository<TValue, TKey>>().To(BindingValue).ToSingleton().CrossContext();
            binder.Bind<IReadOnlyRepository<TValue>>().To(BindingValue).ToSingleton().CrossContext();


        }

        /// <summary>
        /// Empty, so no Loader is read and nothing is added.
        /// </summary>
        public override void Load()
        {

        }
    }
}
