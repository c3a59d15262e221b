// Stand-in for StrangeIoC's InjectionBinding: one type (and name) resolved as a fresh instance, a lazily made
// singleton or a value. A change of name or scope moves it in its binder.
using System;
using strange.extensions.injector.api;
using strange.framework.api;

namespace strange.extensions.injector.impl
{
	public class InjectionBinding : IInjectionBinding
	{
		private readonly InjectionBinder home;

		internal InjectionBinder placedIn;
		internal object placedName;
		internal InjectionBinding displaced;

		public InjectionBinding(InjectionBinder home, Type key)
		{
			this.home = home;
			this.key = key;
			toInject = true;
		}

		public Type keyType
		{
			get { return (Type)key; }
		}

		public object key { get; private set; }

		public object value { get; private set; }

		public object name { get; private set; }

		public bool isWeak { get; private set; }

		public bool isCrossContext { get; private set; }

		public bool toInject { get; private set; }

		public InjectionBindingType type { get; set; }

		public IInjectionBinding To<T>()
		{
			return To(typeof(T));
		}

		public IInjectionBinding To(object o)
		{
			value = o;
			toInject = true;
			return this;
		}

		public IInjectionBinding ToValue(object o)
		{
			type = InjectionBindingType.VALUE;
			return To(o);
		}

		public IInjectionBinding SetValue(object o)
		{
			// Any object is stored here without a check against the key type; StrangeIoC's
			// SetValue throws an InjectionException for a value that neither extends nor
			// implements the bound type.
			value = o;
			return this;
		}

		public IInjectionBinding ToSingleton()
		{
			type = InjectionBindingType.SINGLETON;
			return this;
		}

		public IInjectionBinding ToName(object name)
		{
			this.name = name;
			home.ResolveBinding(this);
			return this;
		}

		public IInjectionBinding Named(object name)
		{
			return ToName(name);
		}

		public IInjectionBinding CrossContext()
		{
			isCrossContext = true;
			home.ResolveBinding(this);
			return this;
		}

		public IInjectionBinding Weak()
		{
			isWeak = true;
			return this;
		}

		public IInjectionBinding ToInject(bool value)
		{
			toInject = value;
			return this;
		}

		IBinding IBinding.To<T>()
		{
			return To<T>();
		}

		IBinding IBinding.To(object o)
		{
			return To(o);
		}

		IBinding IBinding.ToName(object name)
		{
			return ToName(name);
		}

		IBinding IBinding.Named(object name)
		{
			return ToName(name);
		}

		IBinding IBinding.Weak()
		{
			return Weak();
		}
	}
}
