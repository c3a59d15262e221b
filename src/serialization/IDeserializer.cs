/*
 * Turns D data into an I, either as a new instance or by filling a given one.
 */
namespace jalnemex.strategy.serialization
{
	public interface IDeserializer<I, D>
	{
		I Deserialize(D data);

		void Deserialize(D data, I instance);
	}
}
