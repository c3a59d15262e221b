// Stand-in for StrangeIoC's View: on Awake (and again on Start, the last try) it walks up its parents to a
// ContextView whose context is set and registers with it; on Start it falls back to Context.firstContext, and
// throws if there is none while requiresContext. OnDestroy, OnEnable and OnDisable are passed on the same way.
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.mediation.api;
using UnityEngine;

namespace strange.extensions.mediation.impl
{
	public class View : MonoBehaviour, IView
	{
		private bool requiresContextValue = true;

		protected bool registerWithContext = true;

		protected enum BubbleType
		{
			Add,
			Remove,
			Enable,
			Disable
		}

		public bool requiresContext
		{
			get { return requiresContextValue; }
			set { requiresContextValue = value; }
		}

		public virtual bool autoRegisterWithContext
		{
			get { return registerWithContext; }
			set { registerWithContext = value; }
		}

		public bool registeredWithContext { get; set; }

		public virtual bool shouldRegister
		{
			get { return enabled && gameObject.activeInHierarchy; }
		}

		protected virtual void Awake()
		{
			if (autoRegisterWithContext && !registeredWithContext && shouldRegister)
			{
				bubbleToContext(this, BubbleType.Add, false);
			}
		}

		protected virtual void Start()
		{
			if (autoRegisterWithContext && !registeredWithContext && shouldRegister)
			{
				bubbleToContext(this, BubbleType.Add, true);
			}
		}

		protected virtual void OnDestroy()
		{
			bubbleToContext(this, BubbleType.Remove, false);
		}

		protected virtual void OnEnable()
		{
			bubbleToContext(this, BubbleType.Enable, false);
		}

		protected virtual void OnDisable()
		{
			bubbleToContext(this, BubbleType.Disable, false);
		}

		protected virtual void bubbleToContext(MonoBehaviour view, BubbleType type, bool finalTry)
		{
			IContext context = null;
			for (var parent = view.transform; parent != null && context == null; parent = parent.parent)
			{
				var contextView = parent.gameObject.GetComponent<ContextView>();
				if (contextView != null)
				{
					context = contextView.context;
				}
			}
			if (context == null && (type != BubbleType.Add || finalTry) && (registeredWithContext || requiresContext))
			{
				context = Context.firstContext;
			}
			if (context == null)
			{
				if (type == BubbleType.Add && finalTry && requiresContext)
				{
					throw new MediationException("A view was added with no context: " + view.name + " (" + view.GetType() + ")", MediationExceptionType.NO_CONTEXT);
				}
				return;
			}
			switch (type)
			{
				case BubbleType.Add:
					registeredWithContext = true;
					context.AddView(view);
					break;
				case BubbleType.Remove:
					if (registeredWithContext)
					{
						context.RemoveView(view);
					}
					break;
				case BubbleType.Enable:
					context.EnableView(view);
					break;
				case BubbleType.Disable:
					context.DisableView(view);
					break;
			}
		}
	}
}
