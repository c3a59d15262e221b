// Stand-in for StrangeIoC's Context. The first context made becomes Context.firstContext and later ones are
// added to it. Unless MANUAL_MAPPING, the constructor calls Start: core components, mapBindings, postBindings,
// then Launch unless MANUAL_LAUNCH.
using strange.extensions.context.api;

namespace strange.extensions.context.impl
{
	public class Context : IContext
	{
		public static IContext firstContext;

		public bool autoStartup;

		public Context()
		{
		}

		public Context(object view) : this(view, ContextStartupFlags.AUTOMATIC)
		{
		}

		public Context(object view, ContextStartupFlags flags)
		{
			if (firstContext == null || firstContext.GetContextView() == null)
			{
				firstContext = this;
			}
			else
			{
				firstContext.AddContext(this);
			}
			SetContextView(view);
			addCoreComponents();
			autoStartup = (flags & ContextStartupFlags.MANUAL_LAUNCH) != ContextStartupFlags.MANUAL_LAUNCH;
			if ((flags & ContextStartupFlags.MANUAL_MAPPING) != ContextStartupFlags.MANUAL_MAPPING)
			{
				Start();
			}
		}

		public object contextView { get; set; }

		public virtual IContext SetContextView(object view)
		{
			contextView = view;
			return this;
		}

		public virtual object GetContextView()
		{
			return contextView;
		}

		public virtual IContext Start()
		{
			instantiateCoreComponents();
			mapBindings();
			postBindings();
			if (autoStartup)
			{
				Launch();
			}
			return this;
		}

		public virtual void Launch()
		{
		}

		public virtual IContext AddContext(IContext context)
		{
			return this;
		}

		public virtual IContext RemoveContext(IContext context)
		{
			if (context == firstContext)
			{
				firstContext = null;
			}
			context.OnRemove();
			return this;
		}

		public virtual void AddView(object view)
		{
		}

		public virtual void RemoveView(object view)
		{
		}

		public virtual void EnableView(object view)
		{
		}

		public virtual void DisableView(object view)
		{
		}

		public virtual void OnRemove()
		{
		}

		protected virtual void addCoreComponents()
		{
		}

		protected virtual void instantiateCoreComponents()
		{
		}

		protected virtual void mapBindings()
		{
		}

		protected virtual void postBindings()
		{
		}
	}
}
