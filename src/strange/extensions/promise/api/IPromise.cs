/*
 * Four promise variants carrying zero to three values: Then adds a listener of matching arity and
 * returns the promise for chaining, Dispatch supplies the values, and RemoveListener drops one
 * listener.
 */
using System;

namespace strange.extensions.promise.api
{
    public interface IPromise : IBasePromise
    {
        IPromise Then(Action action);

        void Dispatch();

        void RemoveListener(Action action);
    }

    /// <summary>
    /// Each arity is its own interface, so an IPromise&lt;T&gt; cannot be used where an IPromise is
    /// expected.
    /// </summary>
    public interface IPromise<T> : IBasePromise
    {
        IPromise<T> Then(Action<T> action);

        void Dispatch(T t);

        void RemoveListener(Action<T> action);
    }

    public interface IPromise<T, U> : IBasePromise
    {
        IPromise<T, U> Then(Action<T, U> action);

        void Dispatch(T t, U u);

        void RemoveListener(Action<T, U> action);
    }

    public interface IPromise<T, U, V> : IBasePromise
    {
        IPromise<T, U, V> Then(Action<T, U, V> action);

        void Dispatch(T t, U u, V v);

        void RemoveListener(Action<T, U, V> action);
    }
}
