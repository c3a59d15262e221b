/*
 * Per-entity runtime state: map coordinates, level, type, logic and view states, and build flags.
 */
using jalnemex.core;
using UnityEngine;

namespace jalnemex.strategy.entity
{
	public class EntityMutableModel : IHaveID, IHaveSaveCheck
    {
		public EntityMutableModel() { }

		#region Interface IHaveID

		public int ID { get; set; }

		#endregion

		public Vector2 Coordinates;
		public EntityStateType EntityState;
		public EntityViewStateType StateType;
		public bool IsGoingToBuild;
		public int Level;
		public EntityType Type;
		public bool IsBeingBuilt;

		public override string ToString()
		{
			return string.Format("{0} {1} {2} {3}", ID, Type, Level, EntityState);
		}

        /// <summary>
        /// An entity still being built reports false, so save logic can skip it.
        /// </summary>
        public bool ShouldSave => !IsBeingBuilt;
    }
}
