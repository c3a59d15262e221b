/*
 * Builds a loot set model by handing the whole CSV string to the injected map deserializer and
 * storing its result.
 */
using jalnemex.strategy.serialization;

namespace jalnemex.strategy.entity.loot
{
    public class EntityLootSetModelDeserializer : IDeserializer<EntityLootSetModel, string>
    {
		#region Dependencies

		[Inject]
		public EntityLootMutableSetModelDeserializer mutableDeserializer { get; set; }

		#endregion

		public EntityLootSetModel Deserialize(string data)
        {
			var retVal = new EntityLootSetModel();
			Deserialize(data, retVal);
			return retVal;
        }

        public void Deserialize(string data, EntityLootSetModel instance)
        {
			// Replaces any existing map on the instance rather than merging into it.
			instance.Instances = mutableDeserializer.Deserialize(data);
        }
    }
}
