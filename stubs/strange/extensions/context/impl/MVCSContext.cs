// Stand-in for StrangeIoC's MVCSContext: binds the context's core parts (its injection binder, itself under
// ContextKeys.CONTEXT, its view's GameObject under CONTEXT_VIEW, a command binder, a dispatcher, a mediation
// binder), passes views on to the mediation binder (keeping the ones that register before Start), mediates
// everything under the ContextView after mapBindings, and Launch dispatches ContextEvent.START. Host hook (not
// StrangeIoC's): BindingsMapped lets the player build the scene's objects there before they are mediated.
using System;
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.injector.api;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using strange.framework.api;
using UnityEngine;

namespace strange.extensions.context.impl
{
	public class MVCSContext : CrossContext
	{
		private readonly List<object> viewCache = new List<object>();

		public MVCSContext()
		{
		}

		public MVCSContext(MonoBehaviour view) : base(view)
		{
		}

		public MVCSContext(MonoBehaviour view, ContextStartupFlags flags) : base(view, flags)
		{
		}

		public ICommandBinder commandBinder { get; set; }

		public IEventDispatcher dispatcher { get; set; }

		public IMediationBinder mediationBinder { get; set; }

		public static Action<MVCSContext> BindingsMapped;

		public override IContext SetContextView(object view)
		{
			var mono = view as MonoBehaviour;
			if (mono == null)
			{
				throw new ContextException("MVCSContext requires a ContextView of type MonoBehaviour", ContextExceptionType.NO_CONTEXT_VIEW);
			}
			contextView = mono.gameObject;
			return this;
		}

		public override void Launch()
		{
			dispatcher.Dispatch(ContextEvent.START);
		}

		public override void AddView(object view)
		{
			if (mediationBinder != null)
			{
				mediationBinder.Trigger(MediationEvent.AWAKE, view as IView);
			}
			else
			{
				viewCache.Add(view);
			}
		}

		public override void RemoveView(object view)
		{
			if (mediationBinder != null)
			{
				mediationBinder.Trigger(MediationEvent.DESTROYED, view as IView);
			}
			else
			{
				viewCache.Remove(view);
			}
		}

		public override void EnableView(object view)
		{
			if (mediationBinder != null)
			{
				mediationBinder.Trigger(MediationEvent.ENABLED, view as IView);
			}
		}

		public override void DisableView(object view)
		{
			if (mediationBinder != null)
			{
				mediationBinder.Trigger(MediationEvent.DISABLED, view as IView);
			}
		}

		public override void OnRemove()
		{
			base.OnRemove();
			if (commandBinder != null)
			{
				commandBinder.OnRemove();
			}
		}

		protected override void addCoreComponents()
		{
			base.addCoreComponents();
			injectionBinder.Bind<IInstanceProvider>().ToValue(injectionBinder);
			injectionBinder.Bind<IInjectionBinder>().ToValue(injectionBinder);
			injectionBinder.Bind<IContext>().ToValue(this).ToName(ContextKeys.CONTEXT);
			// StrangeIoC's MVCSContext binds EventCommandBinder here; this stub binds the plain
			// CommandBinder.
			injectionBinder.Bind<ICommandBinder>().To<CommandBinder>().ToSingleton();
			injectionBinder.Bind<IEventDispatcher>().To<EventDispatcher>();
			injectionBinder.Bind<IEventDispatcher>().To<EventDispatcher>().ToSingleton().ToName(ContextKeys.CONTEXT_DISPATCHER);
			injectionBinder.Bind<IMediationBinder>().To<MediationBinder>().ToSingleton();
		}

		protected override void instantiateCoreComponents()
		{
			base.instantiateCoreComponents();
			// StrangeIoC throws a ContextException of type NO_CONTEXT_VIEW here when contextView
			// is null, but this stub binds whatever contextView holds, which stays null for a
			// context made with the parameterless constructor.
			injectionBinder.Bind<GameObject>().ToValue(contextView).ToName(ContextKeys.CONTEXT_VIEW);
			commandBinder = injectionBinder.GetInstance<ICommandBinder>();
			dispatcher = injectionBinder.GetInstance<IEventDispatcher>(ContextKeys.CONTEXT_DISPATCHER);
			mediationBinder = injectionBinder.GetInstance<IMediationBinder>();
			var triggerProvider = dispatcher as ITriggerProvider;
			if (triggerProvider != null)
			{
				triggerProvider.AddTriggerable(commandBinder as ITriggerable);
			}
		}

		protected override void postBindings()
		{
			base.postBindings();
			foreach (var view in viewCache.ToArray())
			{
				mediationBinder.Trigger(MediationEvent.AWAKE, view as IView);
			}
			viewCache.Clear();
			BindingsMapped?.Invoke(this);
			var root = contextView as GameObject;
			var rootView = root == null ? null : root.GetComponent<ContextView>();
			if (rootView != null)
			{
				mediationBinder.Trigger(MediationEvent.AWAKE, rootView);
			}
		}
	}
}
