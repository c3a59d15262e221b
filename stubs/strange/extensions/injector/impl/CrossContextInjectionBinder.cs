// Stand-in for StrangeIoC's CrossContextInjectionBinder: a context's binder whose CrossContext() bindings live
// in the CrossContextBinder shared by all contexts; lookups fall back to that shared binder.
using System;
using strange.extensions.injector.api;

namespace strange.extensions.injector.impl
{
	public class CrossContextInjectionBinder : InjectionBinder, ICrossContextInjectionBinder
	{
		public IInjectionBinder CrossContextBinder { get; set; }

		public override IInjectionBinding GetBinding(Type key, object name)
		{
			var binding = base.GetBinding(key, name);
			if (binding == null && CrossContextBinder != null)
			{
				binding = CrossContextBinder.GetBinding(key, name);
			}
			return binding;
		}

		public override void ResolveBinding(InjectionBinding binding)
		{
			var shared = CrossContextBinder as InjectionBinder;
			if (binding.isCrossContext && shared != null)
			{
				if (binding.placedIn != null)
				{
					binding.placedIn.Take(binding, true);
				}
				shared.Place(binding);
				return;
			}
			base.ResolveBinding(binding);
		}
	}
}
