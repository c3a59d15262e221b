// Stand-in for StrangeIoC's IInjectionBinder: binds types to what injection hands out, and hands it out.
using System;
using strange.framework.api;

namespace strange.extensions.injector.api
{
	public interface IInjectionBinder : IInstanceProvider
	{
		IInjector injector { get; set; }
		object GetInstance(Type key, object name);
		T GetInstance<T>(object name);
		T Instantiate<T>();
		IInjectionBinding Bind<T>();
		IInjectionBinding Bind(Type key);
		IInjectionBinding GetBinding<T>();
		IInjectionBinding GetBinding<T>(object name);
		IInjectionBinding GetBinding(Type key);
		IInjectionBinding GetBinding(Type key, object name);
		void Unbind<T>();
		void Unbind<T>(object name);
		void Unbind(Type key);
		void Unbind(Type key, object name);
		void Unbind(IInjectionBinding binding);
	}
}
