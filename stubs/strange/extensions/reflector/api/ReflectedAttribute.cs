// Stand-in for StrangeIoC's ReflectedAttribute: one [Inject] property of a class, with its type and name.
using System;
using System.Reflection;

namespace strange.extensions.reflector.api
{
	public class ReflectedAttribute
	{
		public ReflectedAttribute(Type type, PropertyInfo propertyInfo, object name)
		{
			this.type = type;
			this.propertyInfo = propertyInfo;
			this.name = name;
		}

		public Type type { get; private set; }

		public PropertyInfo propertyInfo { get; private set; }

		public object name { get; private set; }
	}
}
