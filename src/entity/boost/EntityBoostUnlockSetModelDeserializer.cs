/*
 * Builds an EntityBoostUnlockSetModel from a string array of which only element 0 is read. That
 * string is passed to the injected typed set deserializer, and the dictionary it returns becomes
 * Descriptions.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.serialization;

namespace jalnemex.strategy.entity.boost
{
    public class EntityBoostUnlockSetModelDeserializer : IDeserializer<EntityBoostUnlockSetModel, string[]>
    {
		private enum Entry { Immutable = 0 };

		[Inject]
		public TypeableSetModelDeserializer<EntityBoostUnlockImmutableModel> immutableDeserializer { get; set; }

		public EntityBoostUnlockSetModel Deserialize(string[] data)
		{
			EntityBoostUnlockSetModel result = new EntityBoostUnlockSetModel();
			Deserialize(data, result);
			return result;
		}

		/// <summary>
		/// Replaces any Descriptions already on the given instance.
		/// </summary>
		public void Deserialize(string[] data, EntityBoostUnlockSetModel instance)
		{
			instance.Descriptions = immutableDeserializer.Deserialize(data[(int)Entry.Immutable]);
		}
    }
}
