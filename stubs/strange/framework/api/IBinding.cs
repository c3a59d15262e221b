// Stand-in for StrangeIoC's IBinding: a key mapped to one or more values, optionally under a name.
namespace strange.framework.api
{
	public interface IBinding
	{
		object key { get; }
		object value { get; }
		object name { get; }
		bool isWeak { get; }
		IBinding To<T>();
		IBinding To(object o);
		IBinding ToName(object name);
		IBinding Named(object name);
		IBinding Weak();
	}
}
