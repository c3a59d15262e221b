// Stand-in for StrangeIoC's CrossContext: a context whose injectionBinder shares one CrossContextBinder (and one
// cross-context dispatcher) with every context added to the first one.
using strange.extensions.context.api;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;

namespace strange.extensions.context.impl
{
	public class CrossContext : Context, ICrossContextCapable
	{
		private ICrossContextInjectionBinder injectionBinderValue;

		public CrossContext()
		{
		}

		public CrossContext(object view) : base(view)
		{
		}

		public CrossContext(object view, ContextStartupFlags flags) : base(view, flags)
		{
		}

		public ICrossContextInjectionBinder injectionBinder
		{
			get { return injectionBinderValue ?? (injectionBinderValue = new CrossContextInjectionBinder()); }
			set { injectionBinderValue = value; }
		}

		public IDispatcher crossContextDispatcher { get; set; }

		public override IContext AddContext(IContext context)
		{
			base.AddContext(context);
			var crossContext = context as ICrossContextCapable;
			if (crossContext != null)
			{
				AssignCrossContext(crossContext);
			}
			return this;
		}

		public override IContext RemoveContext(IContext context)
		{
			var crossContext = context as ICrossContextCapable;
			if (crossContext != null)
			{
				RemoveCrossContext(crossContext);
			}
			return base.RemoveContext(context);
		}

		public virtual void AssignCrossContext(ICrossContextCapable childContext)
		{
			childContext.crossContextDispatcher = crossContextDispatcher;
			childContext.injectionBinder.CrossContextBinder = injectionBinder.CrossContextBinder;
		}

		/// <summary>
		/// Empty in this stub, so a removed child keeps the shared cross-context dispatcher and
		/// binder, unlike StrangeIoC, whose version detaches the child from the cross-context
		/// dispatcher and sets its crossContextDispatcher to null.
		/// </summary>
		public virtual void RemoveCrossContext(ICrossContextCapable childContext)
		{
		}

		protected override void addCoreComponents()
		{
			base.addCoreComponents();
			if (injectionBinder.CrossContextBinder == null)
			{
				injectionBinder.CrossContextBinder = new InjectionBinder();
			}
			if (crossContextDispatcher == null)
			{
				crossContextDispatcher = new EventDispatcher();
			}
			injectionBinder.Bind<IEventDispatcher>().ToValue(crossContextDispatcher).ToName(ContextKeys.CROSS_CONTEXT_DISPATCHER);
		}
	}
}
