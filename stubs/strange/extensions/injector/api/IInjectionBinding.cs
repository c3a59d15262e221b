// Stand-in for StrangeIoC's IInjectionBinding: how one type (and name) resolves, as a fresh instance, a
// singleton or a value, locally or across contexts.
using strange.framework.api;

namespace strange.extensions.injector.api
{
	public interface IInjectionBinding : IBinding
	{
		InjectionBindingType type { get; set; }
		bool isCrossContext { get; }
		bool toInject { get; }
		new IInjectionBinding To<T>();
		new IInjectionBinding To(object o);
		new IInjectionBinding ToName(object name);
		new IInjectionBinding Named(object name);
		new IInjectionBinding Weak();
		IInjectionBinding ToValue(object o);
		IInjectionBinding SetValue(object o);
		IInjectionBinding ToSingleton();
		IInjectionBinding CrossContext();
		IInjectionBinding ToInject(bool value);
	}
}
