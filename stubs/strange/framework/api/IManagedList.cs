// Stand-in for StrangeIoC's IManagedList: a list that values are added to and removed from.
namespace strange.framework.api
{
	public interface IManagedList
	{
		IManagedList Add(object value);
		IManagedList Remove(object value);
		bool Contains(object value);
		object value { get; }
	}
}
