// Stand-in for StrangeIoC's ReflectedClass: what the injector needs to know about a class (constructor,
// [Inject] properties, [PostConstruct] methods).
using System;
using System.Collections.Generic;
using System.Reflection;
using strange.extensions.reflector.api;

namespace strange.extensions.reflector.impl
{
	public class ReflectedClass : IReflectedClass
	{
		public ConstructorInfo Constructor { get; set; }

		public Type[] ConstructorParameters { get; set; }

		public object[] ConstructorParameterNames { get; set; }

		public MethodInfo[] PostConstructors { get; set; }

		public ReflectedAttribute[] Setters { get; set; }

		public bool PreGenerated { get; set; }

		public ConstructorInfo constructor
		{
			get { return Constructor; }
			set { Constructor = value; }
		}

		public Type[] constructorParameters
		{
			get { return ConstructorParameters; }
			set { ConstructorParameters = value; }
		}

		public MethodInfo[] postConstructors
		{
			get { return PostConstructors; }
			set { PostConstructors = value; }
		}

		public KeyValuePair<MethodInfo, Attribute>[] attrMethods { get; set; }

		public bool preGenerated
		{
			get { return PreGenerated; }
			set { PreGenerated = value; }
		}

		public bool hasSetterFor(Type type)
		{
			return Array.Exists(Setters, setter => setter.type == type);
		}
	}
}
