/*
 * Answers read-only questions about entities held in the injected EntitySetModel. Each per-ID
 * query looks the instance up by ID and falls back to a default when the ID is absent:
 * EntityType.None, level 0, EntityStateType.None, or coordinates of float.MinValue, so callers
 * need no null checks. Footprint sizes come from per-type immutable view descriptions, and
 * MapService supplies the offsets added for offset and center coordinates. Selection queries read
 * the selected ID, the dragged view coordinates, and the parallel lists of selected IDs and their
 * coordinates. The code here only reads the model, and list-filling methods append to the caller's
 * buffer without clearing it.
 */
using System.Collections.Generic;
using jalnemex.core.extensions;
using jalnemex.core.repositories;
using strange.extensions.injector;
using jalnemex.strategy.scene.map;
using UnityEngine;


namespace jalnemex.strategy.entity
{
    public class EntityService
	{
		#region Injects
		[Inject]
		public EntitySetModel EntitySetModel { get; set; }

		/// <summary>
		/// View descriptions keyed by EntityType; every size and description lookup below goes
		/// through this repository.
		/// </summary>
		[Inject]
		public IComponentRepository<EntityViewImmutableModel, EntityType> EntityViewImmutableModels { get; set; }

		[Inject]
		public MapService MapService { get; set; }
		#endregion

		/// <summary>
		/// A fixed set of twelve defence and trap types, ready to pass to the HashSet overloads of
		/// FilterOutIDsOfType and GetEntityIDsOfType.
		/// </summary>
		public HashSet<EntityType> DefenceTypes = new HashSet<EntityType>()
	    {
	        EntityType.Turret,
	        EntityType.SniperTower,
	        EntityType.MineLauncher,
	        EntityType.SparkCloud,
	        EntityType.AirDefence,
	        EntityType.FlameThrower,
	        EntityType.TeslaTower,
            EntityType.RocketLauncher,
	        EntityType.OilTrap,
	        EntityType.GraveTrap,
	        EntityType.NapalmTrap,
	        EntityType.TeslaCloud
	    };

        /// <summary>
        /// Unknown IDs yield EntityType.None, which the size lookups and type filters then treat
        /// like any other type.
        /// </summary>
        public EntityType GetType(int entityID)
        {
            var entityType = EntityType.None;
            var entity = GetInstance(entityID);
            if (entity != null)
                entityType = entity.Type;

            return entityType;
        }

        /// <summary>
        /// Unknown IDs yield 0, so this result alone cannot tell a missing entity from a level-0
        /// one.
        /// </summary>
        public int GetLevel(int entityID)
        {
            var level = 0;
            var entity = GetInstance(entityID);
            if (entity != null)
                level = entity.Level;

            return level;
        }

        /// <summary>
        /// Unknown IDs yield EntityStateType.None.
        /// </summary>
        public EntityStateType GetState(int entityID)
        {
            var entityStateType = EntityStateType.None;
            var entity = GetInstance(entityID);
            if (entity != null)
                entityStateType = entity.EntityState;

            return entityStateType;
        }

        public int GetEntityInstanceCount(EntityType entityType)
        {
            return EntitySetModel.GetEntityInstanceCount(entityType);
        }

        /// <summary>
        /// Adds the offset twice, floors the sum with the offset coordinates and scales by 10, so
        /// each whole unit of x + y moves the result by 10. For example, offset coordinates (2.5,
        /// 4) with the default offset 3 give floor(2.5 + 4 + 6) = 12, returned as 120.
        /// </summary>
        public int GetViewOffsetOrder(int entityID, int offset = 3)
        {
            var coordinates = GetViewOffsetCoordinates(entityID);
            int order = Mathf.FloorToInt(coordinates.x + coordinates.y + offset * 2) * 10;
            return order;
        }

        /// <summary>
        /// Shifts the stored coordinates by MapService's offset for this entity's footprint size;
        /// GetViewCenterCoordinates adds half of the same offset.
        /// </summary>
        public Vector2 GetViewOffsetCoordinates(int entityID)
        {
            var coordinates = GetViewCoordinates(entityID);
            coordinates += MapService.GetCoordinateOffset(GetViewSize(entityID));
            return coordinates;
        }

        public Vector2 GetViewCenterCoordinates(int entityID)
        {
            var coordinates = GetViewCoordinates(entityID);
            coordinates += MapService.GetCoordinateOffset(GetViewSize(entityID)) * 0.5f;
            return coordinates;
        }

        /// <summary>
        /// The result is index-aligned with entityIDs; unknown IDs contribute the float.MinValue
        /// sentinel rather than being skipped.
        /// </summary>
        internal List<Vector2> GetViewCoordinates(List<int> entityIDs)
        {
            var coordinatesList = new List<Vector2>();
            for (int i = 0; i < entityIDs.Count; i++) coordinatesList.Add(GetViewCoordinates(entityIDs[i]));
            return coordinatesList;
        }

        /// <summary>
        /// Both components start at float.MinValue and stay there when the ID is unknown, which
        /// callers can test for.
        /// </summary>
        public Vector2 GetViewCoordinates(int entityID)
        {
            var coordinates = new Vector2(float.MinValue, float.MinValue);
            var entityModel = GetInstance(entityID);
            if (entityModel != null)
                coordinates = entityModel.Coordinates;

            return coordinates;
        }

        /// <summary>
        /// Resolves through the selected ID's type; when the selected ID has no instance, the
        /// lookup goes through EntityType.None and gives that type's size or 0.
        /// </summary>
        public int GetSelectedViewSize()
        {
            return GetViewSize(GetType(GetSelectedEntityID()));
        }

        internal List<int> GetViewSizes(List<int> entityIDs)
        {
            var sizes = new List<int>();
            for (int i = 0; i < entityIDs.Count; i++) sizes.Add(GetViewSize(entityIDs[i]));
            return sizes;
        }

        public int GetViewSize(int entityID)
        {
            return GetViewSize(GetType(entityID));
        }

        /// <summary>
        /// Building and Upgrading both count as under construction; Boosting, Idle and unknown IDs
        /// give false.
        /// </summary>
        public bool IsUnderConstruction(int entityID)
        {
            var mutableModel = EntitySetModel.EntityInstances.TryGet(entityID);
            return mutableModel != null && (mutableModel.EntityState == EntityStateType.Upgrading || mutableModel.EntityState == EntityStateType.Building);
        }

        /// <summary>
        /// Returns 0 when the repository has no description for the type, including None.
        /// </summary>
        public int GetViewSize(EntityType entityType)
        {
            var model = EntityViewImmutableModels.GetByOwner(entityType);
            return model != null ? model.Size : 0;
        }

        public EntityMutableModel GetSelectedInstance()
        {
            return GetInstance(GetSelectedEntityID());
        }

        public EntityMutableModel GetInstance(int entityID)
        {
            return EntitySetModel.EntityInstances.TryGet(entityID);
        }

        public bool HasInstance(int entityID)
        {
            return EntitySetModel.EntityInstances.ContainsKey(entityID);
        }

        public EntityViewImmutableModel GetSelectedViewDescription()
        {
            return EntityViewImmutableModels.GetByOwner(GetType(GetSelectedEntityID()));
        }

        /// <summary>
        /// Keeps rather than drops: each ID whose type is in entityTypes is appended to buffer in
        /// input order, and all others are left out. Unknown IDs match only if EntityType.None is
        /// in the set.
        /// </summary>
        public void FilterOutIDsOfType(List<int> entityIDs, HashSet<EntityType> entityTypes, List<int> buffer)
        {
            for (int i = 0; i < entityIDs.Count; i++)
            {
                var entityID = entityIDs[i];
                if (entityTypes.Contains(GetType(entityID)))
                    buffer.Add(entityID);
            }
        }

        /// <summary>
        /// Copies the keys into a list and walks that copy, appending each ID of the given type to
        /// buffer in key order.
        /// </summary>
        public void GetEntityIDsOfType(EntityType entityType, List<int> buffer)
        {
            var list = new List<int>(EntitySetModel.EntityInstances.Keys);
            for (int i = 0; i < list.Count; i++)
            {
                if (entityType == GetType(list[i]))
                    buffer.Add(list[i]);
            }
        }

        /// <summary>
        /// Same as the single-type overload, but tests membership in a set such as DefenceTypes.
        /// </summary>
        public void GetEntityIDsOfType(HashSet<EntityType> entityTypes, List<int> buffer)
        {
            var list = new List<int>(EntitySetModel.EntityInstances.Keys);
            for (int i = 0; i < list.Count; i++)
            {
                if (entityTypes.Contains(GetType(list[i])))
                    buffer.Add(list[i]);
            }
        }

        /// <summary>
        /// Stops at the first key in enumeration order whose type matches; -1 means no instance of
        /// that type exists.
        /// </summary>
        public int GetFirstEntityID(EntityType entityType)
        {
            var first = -1;
            var list = new List<int>(EntitySetModel.EntityInstances.Keys);
            for (int i = 0; i < list.Count && first == -1; i++)
            {
                var entityID = list[i];
                if (GetType(entityID) == entityType)
                    first = entityID;
            }

            return first;
        }

        public int GetSelectedEntityID()
        {
            return EntitySetModel.SelectedEntityID;
        }

        public bool IsSelected(int entityID)
        {
            return EntitySetModel.SelectedEntityID == entityID;
        }

        /// <summary>
        /// Any non-negative ID counts as a selection, so -1 or any other negative value marks none.
        /// </summary>
        public bool IsAnySelected()
        {
            return EntitySetModel.SelectedEntityID > -1;
        }

        public Vector2 GetSelectedEntityViewCoordinates()
        {
            return EntitySetModel.SelectedEntityViewCoordinates;
        }

        public bool IsSelectedEntityMoved()
        {
            var selectedEntityID = GetSelectedEntityID();
            return IsEntityMoved(selectedEntityID);
        }

        /// <summary>
        /// Compares the model's stored coordinates with the shared dragged coordinates in
        /// SelectedEntityViewCoordinates. It returns false while nothing is selected; otherwise the
        /// ID must resolve to a model. Unity's Vector2 inequality treats differences below its
        /// small epsilon as equal.
        /// </summary>
        public bool IsEntityMoved(int selectedEntityID)
        {
            if (!IsAnySelected())
                return false;

            var model = EntitySetModel.GetEntityModelByID(selectedEntityID);
            var moved = model.Coordinates != EntitySetModel.SelectedEntityViewCoordinates;
            return moved;
        }

        public List<int> GetSelectedEntityIDs()
        {
            return EntitySetModel.SelectedEntityIDs;
        }

        internal bool IsMultiSelected()
        {
            // Only more than one ID counts; a single selected ID or a null list gives false.
            return EntitySetModel.SelectedEntityIDs != null && EntitySetModel.SelectedEntityIDs.Count > 1;
        }

        internal bool IsWallRowUpgradingInProcess()
        {
            return EntitySetModel.WallRowUpgrading;
        }

        public bool IsOneOfMultiSelected(int entityID)
        {
            return IsMultiSelected() && EntitySetModel.SelectedEntityIDs.Contains(entityID);
        }

        public List<Vector2> GetSelectedEntityViewsCoordinates()
        {
            return EntitySetModel.SelectedEntityViewsCoordinates;
        }

        /// <summary>
        /// SelectedEntityIDs and SelectedEntityViewsCoordinates are parallel lists, so the ID's
        /// index picks its coordinates. An ID outside the selection returns (float.MinValue,
        /// float.MinValue).
        /// </summary>
        internal Vector2 GetSelectedViewCoordinates(int entityID)
        {
            var index = EntitySetModel.SelectedEntityIDs.IndexOf(entityID);
            return index >= 0 ? EntitySetModel.SelectedEntityViewsCoordinates[index] : Vector2.one * float.MinValue;
        }

        /// <summary>
        /// The reverse lookup: the first matching coordinates pick the ID at the same index, or -1
        /// if none match.
        /// </summary>
        internal int GetSelectedViewCoordinatesID(Vector2 entityCoordinates)
        {
            var index = EntitySetModel.SelectedEntityViewsCoordinates.IndexOf(entityCoordinates);
            return index >= 0 ? EntitySetModel.SelectedEntityIDs[index] : -1;
        }

        /// <summary>
        /// IDs with no instance are skipped, so the result can be shorter than the selection and
        /// then no longer lines up index by index with SelectedEntityIDs.
        /// </summary>
        public List<int> GetSelectedLevels()
        {
            var selectedLevels = new List<int>();
            for (var i = 0; i < EntitySetModel.SelectedEntityIDs.Count; i++)
            {
                var id = EntitySetModel.SelectedEntityIDs[i];
                var instance = GetInstance(id);
                if (instance != null)
                    selectedLevels.Add(instance.Level);
            }
            return selectedLevels;
        }

        /// <summary>
        /// An empty selection returns true, and an ID with no instance counts as EntityType.None.
        /// The loop does not stop early, but the result is the same.
        /// </summary>
        public bool AreAllSelectedOfType(EntityType entityType)
        {
            var selectedAllOfType = true;
            for (var i = 0; i < EntitySetModel.SelectedEntityIDs.Count; i++)
            {
                if (GetType(EntitySetModel.SelectedEntityIDs[i]) != entityType)
                    selectedAllOfType = false;
            }
            return selectedAllOfType;
        }

        /// <summary>
        /// Returns the highest level among instances of the type; for example, levels 2, 5 and 3
        /// give 5. With no instance it logs an error and returns -1.
        /// </summary>
        public int GetEntityInstanceLevel(EntityType entityType)
        {
            var instanceLevel = -1;
            foreach (var pair in EntitySetModel.EntityInstances)
            {
                if (pair.Value.Type == entityType)
                {
                    if (pair.Value.Level > instanceLevel)
                    {
                        instanceLevel = pair.Value.Level;
                    }
                }
            }

            if (instanceLevel == -1)
            {
                Debug.LogError("No instance " + entityType);
            }

            return instanceLevel;
        }

        /// <summary>
        /// Returns the ID, not the level, of the lowest-level instance, or -1 when none exists.
        /// Strict &lt; keeps the first one met on ties: ID 7 at level 2 met before ID 9 at level 2
        /// gives 7.
        /// </summary>
        public int GetLowestLevelEntityInstance(EntityType entityType)
        {
            var instanceLevel = int.MaxValue;
            var instanceID = -1;

            foreach (var pair in EntitySetModel.EntityInstances)
            {
                if (pair.Value.Type == entityType)
                {
                    if (pair.Value.Level < instanceLevel)
                    {
                        instanceLevel = pair.Value.Level;
                        instanceID = pair.Value.ID;
                    }
                }
            }

            return instanceID;
        }

        /// <summary>
        /// Returns null when the ID has no model; otherwise returns the description for its type,
        /// which may itself be null.
        /// </summary>
        public EntityViewImmutableModel GetEntityViewDescription(int entityID)
        {
            var entityMutableModel = EntitySetModel.GetEntityModelByID(entityID);
            if (entityMutableModel == null)
                return null;
            var entityType = entityMutableModel.Type;
            return EntityViewImmutableModels.GetByOwner(entityType);
        }

        public EntityViewImmutableModel GetEntityViewDescriptionByType(EntityType entityType)
        {
            return EntityViewImmutableModels.GetByOwner(entityType);
        }

        /// <summary>
        /// Reads Size straight from the description, so the type must have one;
        /// GetViewSize(EntityType) is the variant that falls back to 0.
        /// </summary>
        public int GetEntityViewSize(EntityType entityType)
        {
            return GetEntityViewDescriptionByType(entityType).Size;
        }
    }
}
