/*
 * Listener registration shared by every promise arity: Progress, Fail and Finally each return the
 * promise so calls can chain, ReportProgress and ReportFail take a float or an exception, and
 * State exposes the BasePromise.PromiseState.
 */
using System;
using strange.extensions.promise.impl;

namespace strange.extensions.promise.api
{
    public interface IBasePromise
    {
        IBasePromise Progress(Action<float> listener);

        IBasePromise Fail(Action<Exception> listener);

        IBasePromise Finally(Action listener);

        void ReportFail(Exception ex);

        void ReportProgress(float progress);

        void RemoveAllListeners();

        void RemoveProgressListeners();

        void RemoveFailListeners();

        int ListenerCount();

        BasePromise.PromiseState State
        {
            get;
        }
    }
}
