// Stand-in for StrangeIoC's IMediationBinding: a view type bound to its mediator types.
using strange.framework.api;

namespace strange.extensions.mediation.api
{
	public interface IMediationBinding : IBinding
	{
		new IMediationBinding To<T>();
		new IMediationBinding To(object o);
		IMediationBinding ToAbstraction<T>();
		object abstraction { get; }
	}
}
