/*
 * Holds every placed entity keyed by ID, along with selection, movement and state-machine
 * references, and answers queries over them by linear scans. AddEntity and RemoveEntity set
 * IsDirty so a saver can tell the set changed; FlushBuffer and DiscardBuffer clear it after a save
 * or a cancelled save. State changes go through two shared state machines. Each machine is loaded
 * with an entity's stored state, run with a command, and its result is written back to that
 * entity. Selection keeps the primary ID and coordinate in slot 0 of lists that may hold extra
 * entries.
 */
using System.Collections.Generic;
using jalnemex.core;
using jalnemex.core.collections;
using jalnemex.core.extensions;
using jalnemex.strategy.currency;
using UnityEngine;

namespace jalnemex.strategy.entity
{
    public class EntitySetModel : IDoubleBuffer
    {
		/// <summary>
		/// Backing flag for IsDirty; DiscardBuffer writes it directly.
		/// </summary>
		private bool _isDirty;

        #region Interface IDoubleBuffer

        public bool IsDirty
        {
            get { return _isDirty; }
            set { _isDirty = value; }
        }

        #endregion

        /// <summary>
        /// Keyed by each entity's ID; AddEntity relies on the model's own ID being the key.
        /// </summary>
        public Dictionary<int, EntityMutableModel> EntityInstances;

        public bool WallRowUpgrading;
        public Dictionary<int, EntityMutableModel> StagedInstances;
        public int TouchedEntityID { get; set; }

        /// <summary>
        /// Slot 0 holds the primary selection, with -1 meaning none. SelectedEntityID and the clear
        /// method both index slot 0, so the list must never be emptied.
        /// </summary>
        public List<int> SelectedEntityIDs = new List<int> { -1 };

        /// <summary>
        /// Parallel to SelectedEntityIDs: slot 0 holds the primary selection's view coordinates,
        /// which are zero when nothing is selected.
        /// </summary>
        public List<Vector2> SelectedEntityViewsCoordinates = new List<Vector2> { Vector2.zero };

        /// <summary>
        /// Gets/sets <see cref="SelectedEntityIDs[0]"/>
        /// </summary>
        public int SelectedEntityID 
        {
            get { return SelectedEntityIDs[0]; }
            set { SelectedEntityIDs[0] = value; }
        }

        /// <summary>
        /// Drops every extra selection but keeps slot 0, then resets it to -1; for example, [7, 9,
        /// 12] becomes [-1].
        /// </summary>
        public void ClearSelectedEntityIDs()
        {
            if (SelectedEntityIDs.Count > 1)
            {
                SelectedEntityIDs.RemoveRange(1, SelectedEntityIDs.Count - 1);
            }
            SelectedEntityID = -1;
        }

        /// <summary>
        /// Gets/sets <see cref="SelectedEntityViewsCoordinates[0]"/>
        /// </summary>
		public Vector2 SelectedEntityViewCoordinates
        {
            get { return SelectedEntityViewsCoordinates[0]; }
            set { SelectedEntityViewsCoordinates[0] = value; }
        }


        /// <summary>
        /// Trims the same way as ClearSelectedEntityIDs: the list shrinks to one entry, which is
        /// set to Vector2.zero.
        /// </summary>
        public void ClearSelectedEntityViewsCoordinates()
        {
            if (SelectedEntityViewsCoordinates.Count > 1)
            {
                SelectedEntityViewsCoordinates.RemoveRange(1, SelectedEntityViewsCoordinates.Count - 1);
            }
            SelectedEntityViewCoordinates = Vector2.zero;
        }

        public bool EntityIsBeingMoved;
        /// <summary>
        /// Shared machine for logic states. It must be assigned before any transition runs, because
        /// the transition methods use it without a null check.
        /// </summary>
        public EntityFiniteStateMachine EntityStateMachine;
        public EntityViewFiniteStateMachine EntityViewStateMachine;

        public bool EntityDeselectionEnabled
        {
            get { return _entityDeselectionEnabled; }
            set { _entityDeselectionEnabled = value; }
        }

        public bool EntitySelectionEnabled
        {
            get { return _entitySelectionEnabled; }
            set { _entitySelectionEnabled = value; }
        }


        private bool _entityDeselectionEnabled;
        private bool _entitySelectionEnabled;

        /// <summary>
        /// Only EntityInstances is created here; the state machines and StagedInstances stay null
        /// until they are set from outside.
        /// </summary>
        public EntitySetModel()
        {
            EntityInstances = new Dictionary<int, EntityMutableModel>(IntEqualityComparer.Default);
        }

        /// <summary>
        /// Loads the machine with the entity's stored state, applies the command, then writes the
        /// machine's resulting state back. Unknown IDs are ignored without error.
        /// </summary>
        public void ExecuteEntityStateTransition(int entityID, EntityCommandType entityCommandType)
        {
            EntityMutableModel entityModel = null;

            if (EntityInstances.ContainsKey(entityID))
            {
                entityModel = EntityInstances[entityID];

                EntityStateMachine.Initialize(entityModel.EntityState);
                EntityStateMachine.ExecuteTransition(entityCommandType);

                entityModel.EntityState = EntityStateMachine.State;

            }
        }

        /// <summary>
        /// Same as ExecuteEntityStateTransition, for the view state (selection and dragging).
        /// </summary>
        public void ExecuteEntityViewStateTransition(int entityID, EntityViewCommandType entityViewCommandType)
        {
            if (EntityInstances.ContainsKey(entityID))
            {
                EntityMutableModel entityModel = EntityInstances[entityID];
                EntityViewStateMachine.Initialize(entityModel.StateType);
                EntityViewStateMachine.ExecuteTransition(entityViewCommandType);
                entityModel.StateType = EntityViewStateMachine.State;
            }
        }

        public bool HasEntityID(int entityID)
        {
            return EntityInstances.ContainsKey(entityID);
        }

        /// <summary>
        /// Returns the largest ID, or 0 for an empty set or when no ID is positive. Example: IDs 3,
        /// 11 and 5 give 11.
        /// </summary>
        public int GetMaxEntityID()
        {
            int maxEntityID = 0;
            foreach (KeyValuePair<int, EntityMutableModel> dictionaryEntry in EntityInstances)
            {
                var entry = dictionaryEntry.Value;
                if (entry.ID > maxEntityID)
                {
                    maxEntityID = entry.ID;
                }
            }
            return maxEntityID;
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate ID, and the dirty flag is set before that call, so
        /// a failed add still marks the set dirty.
        /// </summary>
        public void AddEntity(EntityMutableModel entityModel)
        {
            IsDirty = true;

            EntityInstances.Add(entityModel.ID, entityModel);
        }

        /// <summary>
        /// An unknown ID changes nothing and leaves the dirty flag untouched.
        /// </summary>
        public void RemoveEntity(int entityID)
        {
            EntityMutableModel entityModel = null;

            if (EntityInstances.ContainsKey(entityID))
            {
                entityModel = EntityInstances[entityID];

                IsDirty = true;
                EntityInstances.Remove(entityID);
            }
        }

        #region Data Accessors

        /// <summary>
        /// Called whenever this set is put to disk, so that we can flag it as clean.
        /// </summary>
        public void FlushBuffer()
        {
            IsDirty = false;
        }

        /// <summary>
        /// Called if a save to disk is cancelled due to a save operation already occuring.
        /// </summary>
        public void DiscardBuffer()
        {
            // Writes the field directly, which has the same effect as FlushBuffer's property set.
            _isDirty = false;
        }

        /// <summary>
        /// First collects the matching IDs, then looks each one up again. The result lists the
        /// models in dictionary enumeration order and is empty when none match.
        /// </summary>
        public List<EntityMutableModel> GetEntityViewModelsOfType(EntityType entityType)
        {
            var indexList = new List<int>();

            foreach (var modelView in EntityInstances)
            {
                if (modelView.Value.Type == entityType)
                {
                    indexList.Add(modelView.Value.ID);
                }
            }

            var retVal = new List<EntityMutableModel>();
            for (int i = 0; i < indexList.Count; i++)
            {
                if (EntityInstances.ContainsKey(indexList[i]))
                    retVal.Add(EntityInstances[indexList[i]]);
            }

            return retVal;
        }

        public Vector2 GetEntityViewCoordinates(int entityID)
        {
            // Reads Coordinates from whatever GetEntityModelByID returns, with no check for a
            // missing ID.
            return GetEntityModelByID(entityID).Coordinates;
        }

        public EntityMutableModel GetEntityModelByID(int entityID)
        {
			return EntityInstances.TryGet(entityID);
		}

        public bool GetIfEntityWithTypeExists(EntityType entityType)
        {
            var retVal = false;

            foreach (var modelView in EntityInstances)
            {
                if (modelView.Value.Type == entityType)
                {
                    retVal = true;
                    break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Stops at the first entity found in the Boosting state.
        /// </summary>
        public bool IsAnyEntityInBoostState()
        {
            var isBoosting = false;

            foreach (var modelView in EntityInstances)
            {
                if (modelView.Value.EntityState == EntityStateType.Boosting)
                {
                    isBoosting = true;
                    break;
                }
            }

            return isBoosting;
        }

        /// <summary>
        /// Counts entities that match both type and logic state, including ones still being built.
        /// </summary>
        public int GetEntityInstanceCountByTypeAndState(EntityType entityType, EntityStateType state)
        {
            var count = 0;
            foreach (var modelView in EntityInstances)
            {
                if (modelView.Value.Type == entityType && modelView.Value.EntityState == state)
                {
                    count++;
                }
            }
            return count;

        }

        public int GetEntityInstanceCountByTypeAndState2(EntityType entityType, EntityStateType state)
        {
            var count = 0;
            foreach (var modelView in EntityInstances)
            {
                if (modelView.Value.Type == entityType && modelView.Value.EntityState == state)
                {
                    count++;
                }
            }

            return count;

        }

        /// <summary>
        /// Uses the same match as GetEntityInstanceCountByTypeAndState but leaves out entities that
        /// are still being built.
        /// </summary>
        public int GetEntityInstanceCount(EntityType entityType, EntityStateType state)
        {
            var count = 0;
            foreach (var modelView in EntityInstances)
            {
                if (modelView.Value.Type == entityType && modelView.Value.EntityState == state && !modelView.Value.IsBeingBuilt)
                {
                    count++;
                }
            }

            return count;

        }

        /// <summary>
        /// Returns the first matching entity in enumeration order, or null when none match or the
        /// dictionary is null. The loop keeps scanning after a match but never replaces the first
        /// one found.
        /// </summary>
        public EntityMutableModel GetFirstEntityModelByType(EntityType entityType)
        {
            if (EntityInstances == null)
                return null;

            EntityMutableModel foundEntity = null;
            foreach (var modelView in EntityInstances)
            {
                if (foundEntity == null && modelView.Value.Type == entityType)
                {
                    foundEntity = modelView.Value;
                }
            }
            return foundEntity;
        }

        /// <summary>
        /// Counts all entities of the type, whatever their state or build flag.
        /// </summary>
        public int GetEntityInstanceCount(EntityType entityType)
        {
            var count = 0;
            foreach (var modelView in EntityInstances)
            {
                if (modelView.Value.Type == entityType)
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Gets the highest level of the given entityType this would be useful for walls and other independent structures that share a common ID, because common IDs shouldnt usually be used, but these are exceptions to the rule.
        /// </summary>
        public int GetEntityInstanceLevel(EntityType entityType)
        {
            // Starts at -1, so a type with no instances returns -1 and logs a warning. A type
            // whose highest level is 0 returns 0.
            var retVal = -1;

            foreach (var modelView in EntityInstances)
            {
                if (modelView.Value.Type == entityType)
                {
                    if (modelView.Value.Level > retVal)
                    {
                        retVal = modelView.Value.Level;
                    }
                }
            }

            if (retVal == -1)
            {
                Debug.LogWarning("No instance " + entityType);
            }

            return retVal;
        }

        /// <summary>
        /// Returns true if all entity instances of the given entityType are at least the given level.
        /// This would be useful for walls and other independent structures that share a common ID, because common IDs shouldnt usually be used, but these are exceptions to the rule.
        /// </summary>
        public bool IsInstancesLevel(EntityType entityType, int level)
        {
            // Returns true when no entity of the type exists, because the loop only returns false
            // on finding a lower level. Example: levels 3 and 5 checked against level 4 give
            // false.
            var retVal = true;

            foreach (var modelView in EntityInstances)
            {
                if (modelView.Value.Type == entityType)
                {
                    if (modelView.Value.Level < level)
                    {
                        return false;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Each listed type becomes a key, so a type listed twice makes Dictionary.Add throw.
        /// </summary>
        public Dictionary<EntityType, int> GetEntityInstanceCounts(List<EntityType> entityTypes)
        {
            var retVal = new Dictionary<EntityType, int>();
            for (var i = 0; i < entityTypes.Count; i++)
            {
                retVal.Add(entityTypes[i], GetEntityInstanceCount(entityTypes[i]));
            }
            return retVal;
        }

		/// <summary>
		/// Appends matching models to the caller's buffer without clearing it first.
		/// </summary>
		public void GetEnttiesByType(EntityType type, List<EntityMutableModel> buffer)
		{
			foreach( var modelPair in EntityInstances)
            {
				if (modelPair.Value.Type == type)
					buffer.Add(modelPair.Value);
            }
		}

        #endregion
    }
}
