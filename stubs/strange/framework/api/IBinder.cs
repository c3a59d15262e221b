// Stand-in for StrangeIoC's IBinder: a table of bindings by key.
namespace strange.framework.api
{
	public interface IBinder
	{
		IBinding Bind<T>();
		IBinding Bind(object key);
		IBinding GetBinding<T>();
		IBinding GetBinding(object key);
		void Unbind<T>();
		void Unbind(object key);
		void Unbind(IBinding binding);
		void OnRemove();
	}
}
