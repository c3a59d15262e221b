// Stand-in for StrangeIoC's InjectionBinder: bindings by type and name; GetInstance builds, injects and caches
// as each binding says. A binding that takes over a slot keeps the one it pushed out and puts it back when it
// moves on (as in Bind<T>().ToName(x), which passes through the unnamed slot).
using System;
using System.Collections.Generic;
using strange.extensions.injector.api;

namespace strange.extensions.injector.impl
{
	public class InjectionBinder : IInjectionBinder
	{
		private static readonly object NoName = new object();

		private readonly Dictionary<Type, Dictionary<object, InjectionBinding>> bindings = new Dictionary<Type, Dictionary<object, InjectionBinding>>();

		public InjectionBinder()
		{
			injector = new Injector();
			injector.binder = this;
		}

		public IInjector injector { get; set; }

		public IInjectionBinding Bind<T>()
		{
			return Bind(typeof(T));
		}

		public virtual IInjectionBinding Bind(Type key)
		{
			var binding = new InjectionBinding(this, key);
			ResolveBinding(binding);
			return binding;
		}

		public IInjectionBinding GetBinding<T>()
		{
			return GetBinding(typeof(T), null);
		}

		public IInjectionBinding GetBinding<T>(object name)
		{
			return GetBinding(typeof(T), name);
		}

		public IInjectionBinding GetBinding(Type key)
		{
			return GetBinding(key, null);
		}

		public virtual IInjectionBinding GetBinding(Type key, object name)
		{
			Dictionary<object, InjectionBinding> named;
			InjectionBinding binding;
			if (key != null && bindings.TryGetValue(key, out named) && named.TryGetValue(name ?? NoName, out binding))
			{
				return binding;
			}
			return null;
		}

		public void Unbind<T>()
		{
			Unbind(typeof(T), null);
		}

		public void Unbind<T>(object name)
		{
			Unbind(typeof(T), name);
		}

		public void Unbind(Type key)
		{
			Unbind(key, null);
		}

		public virtual void Unbind(Type key, object name)
		{
			Dictionary<object, InjectionBinding> named;
			InjectionBinding binding;
			if (key != null && bindings.TryGetValue(key, out named) && named.TryGetValue(name ?? NoName, out binding))
			{
				named.Remove(name ?? NoName);
				binding.placedIn = null;
				binding.displaced = null;
			}
		}

		public void Unbind(IInjectionBinding binding)
		{
			var injectionBinding = binding as InjectionBinding;
			if (injectionBinding != null && injectionBinding.placedIn != null)
			{
				injectionBinding.placedIn.Take(injectionBinding, false);
			}
		}

		public T GetInstance<T>()
		{
			return (T)GetInstance(typeof(T), null);
		}

		public T GetInstance<T>(object name)
		{
			return (T)GetInstance(typeof(T), name);
		}

		public object GetInstance(Type key)
		{
			return GetInstance(key, null);
		}

		public virtual object GetInstance(Type key, object name)
		{
			var binding = GetBinding(key, name) as InjectionBinding;
			if (binding == null)
			{
				throw new InjectionException("InjectionBinder has no binding for " + key + (name == null ? "" : " named " + name), InjectionExceptionType.NULL_BINDING);
			}
			return Resolve(binding);
		}

		public T Instantiate<T>()
		{
			if (GetBinding(typeof(T), null) != null)
			{
				return GetInstance<T>();
			}
			return (T)injector.Inject(injector.Instantiate(typeof(T)));
		}

		protected object Resolve(InjectionBinding binding)
		{
			var valueType = binding.value as Type;
			if (binding.value != null && valueType == null)
			{
				if (binding.toInject)
				{
					binding.ToInject(false);
					injector.Inject(binding.value);
				}
				return binding.value;
			}
			var type = valueType ?? binding.keyType;
			if (binding.value == null && (type.IsPrimitive || type == typeof(string) || type == typeof(decimal)))
			{
				return null;
			}
			var instance = injector.Instantiate(type);
			if (binding.type == InjectionBindingType.SINGLETON || binding.type == InjectionBindingType.VALUE)
			{
				binding.SetValue(instance);
				binding.ToInject(false);
			}
			injector.Inject(instance);
			return instance;
		}

		public virtual void ResolveBinding(InjectionBinding binding)
		{
			if (binding.placedIn != null)
			{
				binding.placedIn.Take(binding, true);
			}
			Place(binding);
		}

		internal void Place(InjectionBinding binding)
		{
			Dictionary<object, InjectionBinding> named;
			if (!bindings.TryGetValue(binding.keyType, out named))
			{
				named = new Dictionary<object, InjectionBinding>();
				bindings[binding.keyType] = named;
			}
			var slot = binding.name ?? NoName;
			InjectionBinding old;
			// Here a second binding for the same type and name takes the slot and keeps the old
			// one to put back later, and isWeak is never read. StrangeIoC's binder instead records
			// the pair as a conflict when neither binding is weak, and its lookups throw until
			// that conflict is cleared.
			if (named.TryGetValue(slot, out old) && old != binding)
			{
				binding.displaced = old;
				old.placedIn = null;
				// A singleton bound again keeps the instance already made, so every holder shares it.
				Type made = binding.value as Type ?? binding.keyType;
				if ((binding.value == null || binding.value is Type) && binding.type == InjectionBindingType.SINGLETON && old.type == InjectionBindingType.SINGLETON
					&& old.value != null && !(old.value is Type) && made.IsInstanceOfType(old.value))
				{
					binding.SetValue(old.value);
					binding.ToInject(false);
				}
			}
			named[slot] = binding;
			binding.placedIn = this;
			binding.placedName = slot;
		}

		internal void Take(InjectionBinding binding, bool restoreDisplaced)
		{
			Dictionary<object, InjectionBinding> named;
			InjectionBinding current;
			if (bindings.TryGetValue(binding.keyType, out named) && named.TryGetValue(binding.placedName, out current) && current == binding)
			{
				var displaced = binding.displaced;
				if (restoreDisplaced && displaced != null)
				{
					named[binding.placedName] = displaced;
					displaced.placedIn = this;
					displaced.placedName = binding.placedName;
				}
				else
				{
					named.Remove(binding.placedName);
				}
			}
			binding.placedIn = null;
			binding.displaced = null;
		}
	}
}
