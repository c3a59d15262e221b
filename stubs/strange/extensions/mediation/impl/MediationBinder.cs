// Stand-in for StrangeIoC's MediationBinder. A view's AWAKE first registers the not yet registered views below
// it (so views that skip their own registration still get mediated) and injects the view; then each mediator
// bound to the view's type is added to its GameObject and injected (the view goes into its property of the view's
// type, or the abstraction) before its Awake and OnEnable run, then told OnRegister, and OnEnabled when the view is enabled then (its
// own OnEnable came before it had a mediator). DESTROYED, ENABLED and DISABLED reach the same mediators.
using System;
using System.Collections.Generic;
using strange.extensions.injector.api;
using strange.extensions.mediation.api;
using strange.framework.api;
using strange.framework.impl;
using UnityEngine;

namespace strange.extensions.mediation.impl
{
	public class MediationBinder : Binder, IMediationBinder
	{
		[Inject]
		public IInjectionBinder injectionBinder { get; set; }

		public new IMediationBinding Bind<T>()
		{
			return (IMediationBinding)Bind(typeof(T));
		}

		public IMediationBinding BindView<T>()
		{
			return Bind<T>();
		}

		public void Trigger(MediationEvent evt, IView view)
		{
			var mono = view as MonoBehaviour;
			if (mono == null)
			{
				return;
			}
			switch (evt)
			{
				case MediationEvent.AWAKE:
					InjectViewAndChildren(mono);
					MapView(mono);
					break;
				case MediationEvent.DESTROYED:
					foreach (var mediator in GetMediators(mono))
					{
						mediator.OnRemove();
					}
					break;
				case MediationEvent.ENABLED:
					foreach (var mediator in GetMediators(mono))
					{
						mediator.OnEnabled();
					}
					break;
				case MediationEvent.DISABLED:
					foreach (var mediator in GetMediators(mono))
					{
						mediator.OnDisabled();
					}
					break;
			}
		}

		protected override IBinding GetRawBinding(object key)
		{
			return new MediationBinding(key);
		}

		private void InjectViewAndChildren(MonoBehaviour view)
		{
			var children = view.gameObject.GetComponentsInChildren<MonoBehaviour>(true);
			for (int i = children.Length - 1; i >= 0; i--)
			{
				var child = children[i] as IView;
				if (child == null || children[i] == view || !child.shouldRegister || child.registeredWithContext)
				{
					continue;
				}
				child.registeredWithContext = true;
				Trigger(MediationEvent.AWAKE, child);
			}
			injectionBinder.injector.Inject(view);
		}

		private void MapView(MonoBehaviour view)
		{
			var binding = GetBinding(view.GetType()) as IMediationBinding;
			if (binding == null)
			{
				return;
			}
			foreach (Type mediatorType in (object[])binding.value)
			{
				if (view.gameObject.GetComponent(mediatorType) != null)
				{
					continue;
				}
				if (!typeof(IMediator).IsAssignableFrom(mediatorType))
				{
					throw new MediationException(mediatorType + " is bound as a mediator of " + view.GetType() + " but is not an IMediator", MediationExceptionType.NULL_MEDIATOR);
				}
				var values = new Dictionary<Type, object>();
				values[view.GetType()] = view;
				values[(Type)binding.key] = view;
				if (binding.abstraction is Type)
				{
					values[(Type)binding.abstraction] = view;
				}
				// The mediator is injected before its Awake and OnEnable run, so that these read its members.
				var mediator = (IMediator)EngineLoop.AddComponent(view.gameObject, mediatorType, added =>
				{
					((IMediator)added).PreRegister();
					injectionBinder.injector.Inject(added, values);
				});
				mediator.OnRegister();
				if (view.enabled && view.gameObject.activeInHierarchy)
				{
					mediator.OnEnabled();
				}
			}
		}

		private List<IMediator> GetMediators(MonoBehaviour view)
		{
			var mediators = new List<IMediator>();
			var binding = GetBinding(view.GetType());
			if (binding != null)
			{
				foreach (Type mediatorType in (object[])binding.value)
				{
					var mediator = view.gameObject.GetComponent(mediatorType) as IMediator;
					if (mediator != null)
					{
						mediators.Add(mediator);
					}
				}
			}
			return mediators;
		}
	}
}
