// Stand-in for StrangeIoC's MediationBinding: a view type, its mediator types, and the type the view is
// injected into them as (the view's own type unless ToAbstraction says otherwise).
using strange.extensions.mediation.api;
using strange.framework.impl;

namespace strange.extensions.mediation.impl
{
	public class MediationBinding : Binding, IMediationBinding
	{
		public MediationBinding(object key) : base(key)
		{
		}

		public object abstraction { get; private set; }

		public new IMediationBinding To<T>()
		{
			base.To(typeof(T));
			return this;
		}

		public new IMediationBinding To(object o)
		{
			base.To(o);
			return this;
		}

		public IMediationBinding ToAbstraction<T>()
		{
			abstraction = typeof(T);
			return this;
		}
	}
}
