using strange.framework.api;

namespace strange.extensions.mediation.api
{
    /// <summary>
    /// Both Bind&lt;T&gt; and BindView&lt;T&gt; return IMediationBinding, so a mapping can be
    /// configured further in one chain.
    /// </summary>
    public interface IMediationBinder:IBinder
    {
        /// USAGE: Call trigger() when views are loaded,
        ///         removed, or any other Mediation event occurs
        ///         
        ///         Trigger() will call the appropriate methods
        ///         in the corresponding Mediators.        
        void Trigger(MediationEvent evt, IView view);

        /// Map a Mediator to a View
        IMediationBinding Bind<T>();

        /// Explicitly map a Mediator to a View
        IMediationBinding BindView<T>();

    }
}
