using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using UnityEngine;

namespace jalnemex.strategy.scene
{
	/// <summary>
	/// The MVCSContext whose commands are bound to signals. Launch dispatches StartSignal, so the
	/// commands a scene binds to it begin the scene, and then PostLaunch runs.
	/// </summary>
	public class SignalContext : MVCSContext
	{
		public SignalContext(MonoBehaviour contextView) : base(contextView)
		{
		}

		public SignalContext(MonoBehaviour contextView, ContextStartupFlags flags) : base(contextView, flags)
		{
		}

		protected override void addCoreComponents()
		{
			base.addCoreComponents();
			injectionBinder.Unbind<ICommandBinder>();
			injectionBinder.Bind<ICommandBinder>().To<SignalCommandBinder>().ToSingleton();
			injectionBinder.Bind<StartSignal>().ToSingleton();
		}

		public override void Launch()
		{
			injectionBinder.GetInstance<StartSignal>().Dispatch();
			PostLaunch();
		}

		public virtual void PostLaunch()
		{
		}
	}
}
