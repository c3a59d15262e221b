/*
 * Pairs a Type with an object key to identify a binding.
 */
using System;

namespace jalnemex.core.context
{
	public struct BindingKey
	{
		public Type Type;
		public object Key;
	}
}
