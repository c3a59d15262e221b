using System.Collections.Generic;
using strange.extensions.injector.api;

namespace jalnemex.strategy.context
{
	/// <summary>
	/// Binds singletons that every context shares, over a context's injection binder, and
	/// remembers them so UnbindAll releases them together when the scene closes. A singleton that
	/// another context already shares stays the one instance, and stays bound.
	/// </summary>
	public class SingletonCrossContextBinder
	{
		private readonly IInjectionBinder injectionBinder;
		private readonly List<IInjectionBinding> bindings = new List<IInjectionBinding>();

		public SingletonCrossContextBinder(IInjectionBinder injectionBinder)
		{
			this.injectionBinder = injectionBinder;
		}

		public IInjectionBinding Bind<T>()
		{
			var shared = injectionBinder.GetBinding<T>();
			if (shared != null && shared.isCrossContext && shared.type == InjectionBindingType.SINGLETON)
			{
				return shared;
			}
			var binding = injectionBinder.Bind<T>().ToSingleton().CrossContext();
			bindings.Add(binding);
			return binding;
		}

		public void UnbindAll()
		{
			foreach (var binding in bindings)
			{
				injectionBinder.Unbind(binding);
			}
			bindings.Clear();
		}
	}
}
