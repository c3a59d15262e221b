// Stand-in for StrangeIoC's IInjector: builds instances and fills their [Inject] properties from a binder.
using System;
using System.Collections.Generic;

namespace strange.extensions.injector.api
{
	public interface IInjector
	{
		IInjectionBinder binder { get; set; }
		object Instantiate(Type type);
		object Inject(object target);
		object Inject(object target, IDictionary<Type, object> values);
	}
}
