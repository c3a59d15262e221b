// Stand-in for StrangeIoC's Injector: builds a class through its constructor (arguments resolved by type) and
// fills its [Inject] properties from the binder, then calls its [PostConstruct] methods. Extra values by type
// (a view for its mediator, a signal's values for a command) win over the binder for unnamed properties.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using strange.extensions.injector.api;
using strange.extensions.reflector.api;
using strange.extensions.reflector.impl;

namespace strange.extensions.injector.impl
{
	public class Injector : IInjector
	{
		public Injector()
		{
			reflector = new ReflectionBinder();
		}

		public IInjectionBinder binder { get; set; }

		public IReflectionBinder reflector { get; set; }

		public object Instantiate(Type type)
		{
			if (type.IsAbstract || type.IsInterface)
			{
				throw new InjectionException("Can't instantiate " + type + ": bind it to a concrete type or a value", InjectionExceptionType.NOT_INSTANTIABLE);
			}
			var reflected = reflector.Get(type);
			if (reflected.Constructor == null)
			{
				return Activator.CreateInstance(type, true);
			}
			var args = new object[reflected.ConstructorParameters.Length];
			for (int i = 0; i < args.Length; i++)
			{
				args[i] = binder.GetInstance(reflected.ConstructorParameters[i], reflected.ConstructorParameterNames[i]);
			}
			try
			{
				return reflected.Constructor.Invoke(args);
			}
			catch (TargetInvocationException e)
			{
				// The constructor's own exception is rethrown with its original stack trace in
				// place of reflection's TargetInvocationException wrapper, as it is for the
				// [PostConstruct] methods below; StrangeIoC's injector does not unwrap it.
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		public object Inject(object target)
		{
			return Inject(target, null);
		}

		public object Inject(object target, IDictionary<Type, object> values)
		{
			if (target == null)
			{
				throw new InjectionException("Can't inject into null", InjectionExceptionType.NULL_TARGET);
			}
			var reflected = reflector.Get(target.GetType());
			foreach (var setter in reflected.Setters)
			{
				setter.propertyInfo.SetValue(target, GetValue(setter, values, target));
			}
			foreach (var method in reflected.PostConstructors)
			{
				try
				{
					method.Invoke(target, null);
				}
				catch (TargetInvocationException e)
				{
					ExceptionDispatchInfo.Capture(e.InnerException).Throw();
					throw;
				}
			}
			return target;
		}

		private object GetValue(ReflectedAttribute setter, IDictionary<Type, object> values, object target)
		{
			object value;
			if (setter.name == null && values != null && values.TryGetValue(setter.type, out value))
			{
				return value;
			}
			if (binder.GetBinding(setter.type, setter.name) != null)
			{
				return binder.GetInstance(setter.type, setter.name);
			}
			if (setter.name == null && values != null)
			{
				foreach (var candidate in values.Values)
				{
					if (candidate != null && setter.type.IsInstanceOfType(candidate))
					{
						return candidate;
					}
				}
			}
			throw new InjectionException("No binding for " + setter.type + (setter.name == null ? "" : " named " + setter.name)
				+ " to inject into " + target.GetType() + "." + setter.propertyInfo.Name, InjectionExceptionType.NULL_BINDING);
		}
	}
}
