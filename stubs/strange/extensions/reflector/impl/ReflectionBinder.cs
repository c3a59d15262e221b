// Stand-in for StrangeIoC's ReflectionBinder: reflects a class once (cached for all binders) for the injector.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using strange.extensions.reflector.api;

namespace strange.extensions.reflector.impl
{
	public class ReflectionBinder : IReflectionBinder
	{
		private static readonly Dictionary<Type, IReflectedClass> cache = new Dictionary<Type, IReflectedClass>();

		public IReflectedClass Get<T>()
		{
			return Get(typeof(T));
		}

		public IReflectedClass Get(Type type)
		{
			IReflectedClass reflected;
			if (!cache.TryGetValue(type, out reflected))
			{
				reflected = Reflect(type);
				cache[type] = reflected;
			}
			// PreGenerated is never set here. StrangeIoC's ReflectionBinder marks a class served
			// from its cache as pre-generated.
			return reflected;
		}

		private static IReflectedClass Reflect(Type type)
		{
			var reflected = new ReflectedClass();
			// The constructor is picked by parameter count alone. StrangeIoC's ReflectionBinder
			// first takes a constructor tagged [Construct].
			var constructor = type.GetConstructor(Type.EmptyTypes)
				?? type.GetConstructors().OrderBy(c => c.GetParameters().Length).FirstOrDefault()
				?? type.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			reflected.Constructor = constructor;
			var parameters = constructor == null ? new ParameterInfo[0] : constructor.GetParameters();
			reflected.ConstructorParameters = parameters.Select(p => p.ParameterType).ToArray();
			reflected.ConstructorParameterNames = parameters.Select(p => (object)GetName(p.GetCustomAttributes(typeof(Inject), true))).ToArray();

			var setters = new List<ReflectedAttribute>();
			foreach (var property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public))
			{
				var attributes = property.GetCustomAttributes(typeof(Inject), true);
				if (attributes.Length > 0 && property.CanWrite)
				{
					setters.Add(new ReflectedAttribute(property.PropertyType, property, GetName(attributes)));
				}
			}
			reflected.Setters = setters.ToArray();

			var chain = new List<Type>();
			for (var t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				chain.Insert(0, t);
			}
			var seen = new HashSet<MethodInfo>();
			var postConstructors = new List<MethodInfo>();
			foreach (var t in chain)
			{
				foreach (var method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (method.GetParameters().Length == 0 && method.IsDefined(typeof(PostConstruct), true) && seen.Add(method.GetBaseDefinition()))
					{
						postConstructors.Add(method);
					}
				}
			}
			reflected.PostConstructors = postConstructors.ToArray();
			reflected.attrMethods = new KeyValuePair<MethodInfo, Attribute>[0];
			return reflected;
		}

		private static object GetName(object[] attributes)
		{
			return attributes.Length > 0 ? ((Inject)attributes[0]).name : null;
		}
	}
}
