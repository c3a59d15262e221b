/*
 * Turns an instance of T into a value of type D.
 */
namespace jalnemex.strategy.serialization
{
	public interface ISerializer<T, D>
	{
		D Serialize(T instance);
	}
}
