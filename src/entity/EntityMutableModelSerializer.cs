/*
 * Two serializers that flatten an entity into a five-column string row: ID, type as an integer,
 * level, x and y.
 */
using jalnemex.strategy.currency;
using jalnemex.strategy.serialization;
using UnityEngine;

namespace jalnemex.strategy.entity
{
	public class EntityMutableModelSerializer : ISerializer<EntityMutableModel, string[]>
	{
		public EntityMutableModelSerializer()
		{
		}

		public string[] Serialize (EntityMutableModel instance)
		{
			// Coordinates go through float.ToString(), so their text follows the current culture's
			// number format.
			return new string[]
			{
				instance.ID.ToString(),
				((int)instance.Type).ToString (),
				instance.Level.ToString (),
				instance.Coordinates.x.ToString (),
				instance.Coordinates.y.ToString ()
			};
		}
	} 
		
	/// <summary>
	/// Uses the same row layout as above, but always writes "0" for the level whatever the entity's
	/// level is.
	/// </summary>
	public class EntityDefaultMutableModelSerializer : ISerializer<EntityMutableModel, string[]>
	{
		public EntityDefaultMutableModelSerializer()
		{
		}

		public string[] Serialize (EntityMutableModel instance)
		{
			return new string[]
			{
				instance.ID.ToString(),
				((int)instance.Type).ToString (),
				"0",
				instance.Coordinates.x.ToString (),
				instance.Coordinates.y.ToString ()
			};
		}
	}
}
