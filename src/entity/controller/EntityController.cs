/*
 * Reacts to entity signals and keeps the entity set, map masks, selection state, builders, storage
 * and army unlocks in step with them. Placing a new building runs as a chain: AddNew creates the
 * model and view and dispatches EntityAddedSignal. Its handler sets health, selects the entity,
 * adds storage records and dispatches EntityViewAddedSignal, whose handler picks a starting tile
 * and refreshes pathfinding. Selection lives in EntitySetModel (selected IDs, view coordinates and
 * two enable flags) and in MapModel's selected tiles, and the select and deselect paths update
 * both. Removal clears the map mask, view and model before EntityRemovedSignal triggers collector,
 * storage and pathfinding cleanup, while finished construction or upgrades free the builder,
 * refresh storage capacity and unlock units or newly allowed buildings.
 */
using jalnemex.core.collections;
using jalnemex.core.native.android;
using jalnemex.core.pools;
using jalnemex.core.repositories;
using jalnemex.strategy.army;
using jalnemex.strategy.buildings;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.core;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.builder;
using jalnemex.strategy.entity.collector;
using jalnemex.strategy.entity.count;
using jalnemex.strategy.entity.health;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.entity.newEntity;
using jalnemex.strategy.entity.obstacle;
using jalnemex.strategy.entity.storage;
using jalnemex.strategy.entity.tumbstone;
using jalnemex.strategy.entity.upgrade;
using jalnemex.strategy.entity.wall;
using jalnemex.strategy.http;
using jalnemex.strategy.scene.camera;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.services;
using jalnemex.strategy.sound;
using System.Collections.Generic;
using UnityEngine;
using jalnemex.core.persistance;
using System;
using jalnemex.strategy.entity.construction;
using jalnemex.strategy.entity.controller;

namespace entity.controller
{
    public class EntityController
    {
        [Inject] public EntitySetModel EntitySetModel { get; set; }
        [Inject] public EntityAddedSignal EntityAddedSignal { get; set; }
        [Inject] public DeselectSelectedEntitySignal DeselectSelectedEntitySignal { get; set; }
        [Inject] public AddEntitySignal AddEntitySignal { get; set; }
        [Inject] public EntitySelectedSignal EntitySelectedSignal { get; set; }
        [Inject] public PlayBuildingSoundSignal PlayBuildingSoundSignal { get; set; }
        [Inject] public SelectEntitySignal SelectEntitySignal { get; set; }
        [Inject] public EntityViewAddedSignal EntityViewAddedSignal { get; set; }
	    [Inject] public DeselectEntitySignal DeselectEntitySignal { get; set; }
	    [Inject] public pathfinding.controller.PathSeekerService PathSeekerService { get; set; }
        [Inject] public RemoveEntitySignal RemoveEntitySignal { get; set; }
        [Inject] public RemoveEntityFromBuildersDockSignal RemoveEntityFromBuildersDockSignal{ get; set; }
	    [Inject] public EntityUpgradeCanceledSignal EntityUpgradeCanceledSignal { get; set; }
	    [Inject] public HealthController HealthController { get; set; }
	    [Inject] public EntityUpgradedSignal EntityUpgradedSignal { get; set; }
	    [Inject] public StorageController StorageController { get; set; }
	    [Inject] public UnlockArmyEntitiesSignal UnlockArmyEntitiesSignal { get; set; }
	    [Inject] public EntityConstructedSignal EntityConstructedSignal { get; set; }
	    [Inject] public DeselectEntitiesSignal DeselectEntitiesSignal { get; set; }
	    [Inject] public DeselectSelectedEntitiesSignal DeselectSelectedEntitiesSignal { get; set; }
	    [Inject] public GPAchievementService GPAchievementService { get; set; }
	    [Inject] public BuildingViewController BuildingViewController { get; set; }
	    [Inject] public RemoveAllTumbstonesSignal RemoveAllTumbstonesSignal { get; set; }
	    [Inject] public CollectorService CollectorService { get; set; }
	    [Inject] public CollectorSetModel CollectorSetModel { get; set; }
	    [Inject] public StorageSetModel StorageSetModel { get; set; }
	    [Inject] public ObstacleSetModel ObstacleSetModel { get; set; }
	    [Inject] public LaboratorySetModel LaboratorySetModel { get; set; }
        [Inject] public StorageService StorageService { get; set; }
        [Inject] public ResearchService ResearchService { get; set; }
	    [Inject] public EntityHealthSetModel EntityHealthSetModel { get; set; }
	    [Inject] public CameraModel CameraModel { get; set; }
	    [Inject] public MapModel MapModel { get; set; }
	    [Inject] public MapService MapService { get; set; }
	    [Inject] public WallSetModel WallSetModel { get; set; }
        [Inject] public EntityViewRepositionedSignal EntityViewRepositionedSignal { get; set; }
	    [Inject] public EntityService EntityService { get; set; }
	    [Inject] public EntityDeselectedSignal EntityDeselectedSignal { get; set; }
	    [Inject] public EntityRemovedSignal entityRemovedSignal { get; set; }
	    [Inject] public HttpService HttpService { get; set; }
	    [Inject] public EntityViewRemovedSignal EntityViewRemovedSignal { get; set; }
	    [Inject] public SaveEntitySetModelSignal SaveEntitySetModelSignal { get; set; }
	    [Inject] public BuilderFreedSignal BuilderFreedSignal { get; set; }
	    [Inject] public ContractService ContractService { get; set; }
	    [Inject] public BuilderService BuilderService { get; set; }
	    [Inject] public StartPendingEntityWorkSignal StartPendingEntityWorkSignal { get; set; }
	    [Inject] public CollectorController CollectorController { get; set; }
	    [Inject] public GameConfigs GameConfigs { get; set; }
	    [Inject] public IComponentRepository<ArmyUnitTimeUpgradeMutableModel, int> ArmyUnitTimeUpgradeSetModels { get; set; }
	    [Inject] public IComponentRepository<UnitTypeData, jalnemex.strategy.entity.EntityType> UnitTypeDatas { get; set; }
	    [Inject] public IComponentRepository<UnitUnlockData, int> UnitUnlockDatas { get; set; }
	    [Inject] public EntityCountService EntityCountService { get; set; }
	    [Inject] public NewEntityModel NewEntityModel { get; set; }
	    [Inject] public NewEntitiesUpdatedSignal NewEntitiesUpdatedSignal { get; set; }
	    [Inject] public SaveNewEntityModelSignal SaveNewEntityModelSignal { get; set; }
	    [Inject] public jalnemex.strategy.army.controller.UnitCountUpdatedSignal UnitCountUpdatedSignal { get; set; }
	    [Inject] public EntitiesDeselectedSignal EntitiesDeselectedSignal { get; set; }
	    [Inject] public StartEntityConstructionSignal StartEntityConstructionSignal { get; set; }

	    [PostConstruct]
        public void PostConstruct()
        {
            // Every listener is added once here, so handlers run once per dispatch; adding them
            // again elsewhere would run each handler twice. RemoveBindings detaches them.
            AddEntitySignal.AddListener(AddNew);
            SelectEntitySignal.AddListener(OnSelectEntity);
            EntityAddedSignal.AddListener(OnEntityAddedSignal);
            EntityViewAddedSignal.AddListener(OnEntityViewAddedSignal);
            DeselectEntitySignal.AddListener(DeselectEntity);
            RemoveEntitySignal.AddListener(RemoveEntity);
            RemoveEntityFromBuildersDockSignal.AddListener(RemoveEntityFromBuildersDock);
	        EntityUpgradeCanceledSignal.AddListener(EntityUpgradeCanceled);
	        EntityUpgradedSignal.AddListener(EntityUpgraded);
	        UnlockArmyEntitiesSignal.AddListener(UnlockArmyEntities);
	        EntityConstructedSignal.AddListener(EntityConstructed);
	        entityRemovedSignal.AddListener(OnEntityRemoved);
	        DeselectSelectedEntitiesSignal.AddListener(DeselectSelectedEntities);
	        DeselectEntitiesSignal.AddListener(DeselectEntities);
        }

        /// <summary>
        /// Must mirror PostConstruct listener for listener; a handler added there but missing here
        /// stays attached after the controller is torn down.
        /// </summary>
        public void RemoveBindings()
        {
            AddEntitySignal.RemoveListener(AddNew);
            SelectEntitySignal.RemoveListener(OnSelectEntity);
            EntityAddedSignal.RemoveListener(OnEntityAddedSignal);
            EntityViewAddedSignal.RemoveListener(OnEntityViewAddedSignal);
            DeselectEntitySignal.RemoveListener(DeselectEntity);
            RemoveEntitySignal.RemoveListener(RemoveEntity);
            RemoveEntityFromBuildersDockSignal.RemoveListener(RemoveEntityFromBuildersDock);
	        EntityUpgradeCanceledSignal.RemoveListener(EntityUpgradeCanceled);
	        EntityUpgradedSignal.RemoveListener(EntityUpgraded);
	        UnlockArmyEntitiesSignal.RemoveListener(UnlockArmyEntities);
	        EntityConstructedSignal.RemoveListener(EntityConstructed);
	        entityRemovedSignal.RemoveListener(OnEntityRemoved);
	        DeselectSelectedEntitiesSignal.RemoveListener(DeselectSelectedEntities);
	        DeselectEntitiesSignal.RemoveListener(DeselectEntities);
        }

	    /// <summary>
	    /// Runs after RemoveEntity has already dropped the entity from EntitySetModel, so it works
	    /// only from the ID.
	    /// </summary>
	    private void OnEntityRemoved(int entityId)
	    {
		    CollectorService.RemoveCollector(entityId);

		    // Storage records exist only for storage types (see AddEntityComponents), so other
		    // entities skip both the removal and the flush.
		    if (StorageSetModel.ContainsEntityID(entityId))
		    {
			    StorageSetModel.RemoveStorage(entityId);
			    StorageSetModel.FlushBuffer();
		    }

		    // Walkable nodes are recomputed once the entity's footprint is gone.
		    PathSeekerService.UpdateWalkableNodes();
	    }

	    /// <summary>
	    /// Order matters: builders and collectors are set up first, then the builder contract is
	    /// released, then storage capacity, unit count and unit unlocks are refreshed for the
	    /// finished building.
	    /// </summary>
	    private void EntityConstructed(int entityId)
	    {
		    InitializeEntityValuesAfterConstruction(entityId);
		    RemoveEntityFromBuildersDock(entityId);
		    StorageController.UpdateStorageCombinedCapacitiesCommand(entityId);
		    UpdateUnitCount();
		    UnlockArmyEntities(entityId);
	    }

	    /// <summary>
	    /// Health is reset first so it matches the new level; the remaining steps mirror
	    /// construction, plus new-building bookkeeping when the upgraded entity is the
	    /// headquarters.
	    /// </summary>
	    private void EntityUpgraded(int entityId)
	    {
		    HealthController.ResetEntityHealthValue(entityId);
		    InitializeEntityValuesAfterUpgrade(entityId);
		    RemoveEntityFromBuildersDock(entityId);
		    StorageController.UpdateStorageCombinedCapacitiesCommand(entityId);
		    UnlockArmyEntities(entityId);
		    AddNewEntities(entityId);

		    // The model must exist here, since Type is read without a null check.
		    EntityMutableModel model = EntitySetModel.GetEntityModelByID(entityId);
		    if (model.Type == jalnemex.strategy.entity.EntityType.Headquarters)
		    {
			    GPAchievementService.HeadquarterLevelChanged(model.Level);
		    }
	    }

	    /// <summary>
	    /// A cancelled upgrade frees the builder and passes the same completion time to
	    /// CollectorController.Discard that a finished upgrade would.
	    /// </summary>
	    private void EntityUpgradeCanceled(int entityId)
	    {
		    RemoveEntityFromBuildersDock(entityId);
		    InitializeEntityValuesAfterUpgrade(entityId);
		    HealthController.ResetEntityHealthValue(entityId);
	    }

	    /// <summary>
	    /// Creates the model for a building the player is about to place and starts the add chain;
	    /// the current selection is cleared first so the new entity becomes the selected one.
	    /// </summary>
	    protected virtual void AddNew(jalnemex.strategy.entity.EntityType entityType)
	    {
		    DeselectSelectedEntitySignal.Dispatch();

		    // IDs are one past the current maximum, so existing IDs 3 and 7 give a new ID of 8;
		    // gaps below the maximum are never reused here.
		    int id = EntitySetModel.GetMaxEntityID() + 1;

		    EntityMutableModel viewModel = new EntityMutableModel
		                                   {
			                                   Type = entityType,
			                                   ID = id,
			                                   EntityState = EntityStateType.Idle,
			                                   IsGoingToBuild = true,
			                                   IsBeingBuilt = true
		                                   };

            // The model must be in the set before EntityAddedSignal, because its handlers look the
            // entity up by ID and dereference it.
            EntitySetModel.AddEntity(viewModel);

		    BuildingViewController.SpawnBuildingView(id);

            EntityAddedSignal.Dispatch(id, entityType);
        }

        /// <summary>
        /// Records the selection first, then marks the footprint tiles; both steps are skipped
        /// while EntitySelectionEnabled is false.
        /// </summary>
        private void OnSelectEntity(int entityId)
        {
	        SelectEntity(entityId);
	        SelectEntityView(entityId);
        }

        /// <summary>
        /// Selection and deselection are switched off only after EntityViewAddedSignal has placed
        /// and selected the view, so the new building stays selected and later select or deselect
        /// requests are refused until those flags are set back to true.
        /// </summary>
        private void OnEntityAddedSignal(int entityId, jalnemex.strategy.entity.EntityType type)
        {
	        ResetEntityHealthValue(entityId);
	        SelectEntity(entityId);
	        AddEntityComponents(entityId, type);

	        EntityViewAddedSignal.Dispatch(entityId);

	        EntitySetModel.EntitySelectionEnabled = false;
	        EntitySetModel.EntityDeselectionEnabled = false;
        }


	    /// <summary>
	    /// Also reached from AddTumbstone, which dispatches EntityViewAddedSignal directly and so
	    /// skips the health, selection and storage steps of OnEntityAddedSignal.
	    /// </summary>
	    private void OnEntityViewAddedSignal(int entityId)
        {
	        PlaceEntityView(entityId);
	        SelectEntityView(entityId);

	        PathSeekerService.UpdateWalkableNodes();
        }

        /// <summary>
        /// IDs of -1 or below mean no entity and are ignored, as is any call while
        /// EntitySelectionEnabled is false.
        /// </summary>
        private void SelectEntity(int entityId)
        {
	        if (entityId <= -1 || !EntitySetModel.EntitySelectionEnabled)
	        {
		        return;
	        }

	        EntityMutableModel selectedEntity = EntitySetModel.GetEntityModelByID(entityId);

	        if (selectedEntity == null)
	        {
		        return;
	        }

	        // invalid state, select tumbstones will start a "add tumbstone" flow which is unintended.
	        if (selectedEntity.Type == jalnemex.strategy.entity.EntityType.Tumbstone)
	        {
		        Debug.LogError("tried to select tumbstone");
		        RemoveAllTumbstonesSignal.Dispatch();
		        return;
	        }

	        // Set before the sound and EntitySelectedSignal so their listeners already see this
	        // entity as selected.
	        EntitySetModel.SelectedEntityID = entityId;
	        PlayBuildingSoundSignal.Dispatch(selectedEntity.Type, BuildingSoundType.OnSelection);
	        EntitySelectedSignal.Dispatch(entityId);
        }

        /// <summary>
        /// Only storage types get components: one StorageMutableModel per currency the type can
        /// hold, so a type holding two currencies gets two records with the same entity ID.
        /// </summary>
        private void AddEntityComponents(int entityID, jalnemex.strategy.entity.EntityType entityType)
        {
	        if (StorageSetModel.EntityTypes.Contains(entityType))
	        {
		        // The list comes from ListPool and is handed back with Free once the records are
		        // built.
		        List<CurrencyType> currencyTypes = ListPool<CurrencyType>.Allocate();
		        StorageService.GetStorageCurrencies(entityType, currencyTypes);

		        for (int i = 0; i < currencyTypes.Count; i++)
		        {
			        CurrencyType currencyType = currencyTypes[i];
			        StorageMutableModel model = new StorageMutableModel(entityID, currencyType);
			        StorageSetModel.Add(model);
		        }

		        ListPool<CurrencyType>.Free(ref currencyTypes);
	        }
        }

        /// <summary>
        /// Hitpoints come from the health config at the entity's current level, adjusted by
        /// research; the record is keyed by a building-typed GameEntity and is created and
        /// registered when missing. Types without a health config keep whatever record they had.
        /// The entity must exist, since its Type is read without a null check.
        /// </summary>
        private void ResetEntityHealthValue(int entityID)
        {
	        EntityMutableModel entityModel = EntitySetModel.GetEntityModelByID(entityID);
	        HealthConfigEntry healthConfig = GameConfigs.Get<HealthConfigEntry>(entityModel.Type);
	        GameEntity owner = new GameEntity(){Type = GameEntityType.Building, ID = entityID};

	        EntityHealthMutableModel model = EntityHealthSetModel.GetInstance(owner);
	        if (healthConfig != null)
	        {
		        if (model != null)
		        {
			        model.Hitpoints = ResearchService.GetIncreasedHitpoints(healthConfig.Health.TryGet(entityModel.Level), entityModel.Type);
		        }
		        else
		        {
			        model = new EntityHealthMutableModel(entityModel.ID);
			        model.Hitpoints = ResearchService.GetIncreasedHitpoints(healthConfig.Health.TryGet(entityModel.Level), entityModel.Type);
			        EntityHealthSetModel.Instances.Add(owner, model);
		        }
	        }
        }

        /// <summary>
        /// Uses the same guards as SelectEntity, also skips tumbstones without logging, then stores
        /// the entity's coordinates and marks its Size-wide footprint in MapModel as selected.
        /// </summary>
        private void SelectEntityView(int entityID)
	    {
	        if (entityID <= -1 || !EntitySetModel.EntitySelectionEnabled)
	        {
	            return;
	        }
            
	        EntityMutableModel entity = EntitySetModel.GetEntityModelByID(entityID);

	        if (entity == null)
	        {
	            return;
	        }

	        jalnemex.strategy.entity.EntityType entityType = entity.Type;

	        if (entityType == jalnemex.strategy.entity.EntityType.Tumbstone)
	        {
		        return;
	        }

	        EntityViewImmutableModel entityViewDescription = EntityService.GetEntityViewDescriptionByType(entityType);
	        EntitySetModel.SelectedEntityViewCoordinates = entity.Coordinates;
	        MapModel.FillSelectedEntityTiles(entity.Coordinates, entityViewDescription.Size, entityID);
	    }


	    /// <summary>
	    /// Acts only when this entity is selected and deselection is enabled. Selected IDs are
	    /// cleared before EntityDeselectedSignal, so its listeners already see nothing selected
	    /// while the map tiles are still marked.
	    /// </summary>
	    public void DeselectEntity(int entityID)
	    {
		    if (!EntityService.IsSelected(entityID) || !EntitySetModel.EntityDeselectionEnabled)
		    {
			    return;
		    }

		    EntitySetModel.ClearSelectedEntityIDs();

		    EntityDeselectedSignal.Dispatch(entityID);
		    MapModel.ClearSelectedEntityTiles();

		    EntitySetModel.ClearSelectedEntityViewsCoordinates();
	    }

	    
	    /// <summary>
	    /// Proposes a starting tile for an entity being placed and reports it together with its
	    /// placeability.
	    /// </summary>
	    protected void PlaceEntityView(int entityID)
	    {
	        EntityMutableModel entityModel = EntitySetModel.GetEntityModelByID(entityID);
	        EntityMutableModel entity = EntitySetModel.GetEntityModelByID(entityID);

	        if (entityModel == null || entity == null)
	        {
	            return;
	        }

	        jalnemex.strategy.entity.EntityType entityType = entityModel.Type;
	        EntityViewImmutableModel entityViewDescription = EntityService.GetEntityViewDescriptionByType(entityType);

	        if (entityViewDescription == null)
	        {
	            return;
	        }

	        // Non-walls, and a wall with no placement history, search around the camera; later
	        // walls continue from the previous wall placements.
	        if (entityType != jalnemex.strategy.entity.EntityType.Wall || WallSetModel.PlacementCoordinateHistory.Count == 0)
	        {
		        Vector2 cameraWorldPosition = CameraModel.CameraPosition;
		        Vector2 cameraMapPosition = MapService.ConvertWorldToMapTileCoordinates(cameraWorldPosition);

		        Vector2 placementMapOffset = cameraMapPosition;
		        // Shifts the mask origin so the camera tile sits in its middle: with the camera at
		        // tile (40, 30) and a 20 by 15 mask the offset is (40 - 10, 30 - 7) = (30, 23),
		        // because 7.5 floors to 7.
		        placementMapOffset.x -= Mathf.FloorToInt(MapModel.PlacementMaskColumnCount * 0.5f);
		        placementMapOffset.y -= Mathf.FloorToInt(MapModel.PlacementMaskRowCount  * 0.5f);

		        // The placement mask at that offset is convolved with the entity size and culled
		        // to visible tiles before it is searched.
		        int[] visibleMapBorderProximityMultiplicandMask = MapModel.GetPlacementMaskMultiplicationResult(placementMapOffset);
		        int[] viableCoordinatesMask = MapService.ConvolvePlacementAreaWithEntityArea(visibleMapBorderProximityMultiplicandMask, entityViewDescription.Size);
		        MapService.CullToVisibleTiles(placementMapOffset, ref viableCoordinatesMask);

		        // Found coordinates are relative to the mask origin; a negative component means
		        // nothing was found, and the entity then starts on the camera tile, with
		        // isPlaceable below reporting whether that tile works.
		        Vector2 viableCoordinates = MapService.FindViableCoordinates(viableCoordinatesMask, MapModel.PlacementMaskColumnCount);

		        if (viableCoordinates.x >= 0 && viableCoordinates.y >= 0)
		        {
			        entity.Coordinates = placementMapOffset + viableCoordinates;
		        }
		        else
		        {
			        entity.Coordinates = cameraMapPosition;
		        }
	        }
	        else
	        {
		        // The next wall goes one step past the last recorded position. The direction
		        // defaults to down; only with exactly two history entries is the step between them
		        // reused, and only when it is at most one tile long. For example (5, 5), (6, 5)
		        // gives direction (1, 0) and a wall at (7, 5), while (5, 5), (8, 5) has length 3,
		        // falls back to down and gives (8, 4).
		        int index = WallSetModel.PlacementCoordinateHistory.Count - 1;
		        Vector2 placementDirection = Vector2.down;
		        
		        if (WallSetModel.PlacementCoordinateHistory.Count == 2) 
		        {
			        Vector2 second = WallSetModel.PlacementCoordinateHistory[1];
			        Vector2 first = WallSetModel.PlacementCoordinateHistory[0];
			        placementDirection = second - first;
			        
			        if (placementDirection.magnitude > 1)
			        {
				        placementDirection = Vector2.down;
			        }
		        }

		        entity.Coordinates = WallSetModel.PlacementCoordinateHistory[index] + placementDirection;
	        }

	        // Placeability is computed after the coordinates are set, so listeners of
	        // EntityViewRepositionedSignal receive both the position and whether it is free.
	        bool isPlaceable = MapModel.IsEntityPlaceable(entityID, entity.Coordinates, entityViewDescription.Size);

	        EntityViewRepositionedSignal.Dispatch(entityID, entity.Coordinates, isPlaceable);

	    }


	    /// <summary>
	    /// Tears down one entity in a fixed order: map mask, selection tiles, view, selected IDs,
	    /// model, then the removed signal and a server update.
	    /// </summary>
	    public void RemoveEntity(int entityId)
        {
	        Debug.Log("RemoveEntityCommand");

	        EntityMutableModel entity = EntitySetModel.GetEntityModelByID(entityId);
	        if (entity == null)
	        {
		        return;
	        }

	        EntityViewImmutableModel entityViewImmutableModel = EntityService.GetEntityViewDescription(entityId);

	        Vector2 coordinates = entity.Coordinates;
	        // The mask area is cleared only when IsEntityPlaceable accepts the entity's current
	        // spot.
	        if (MapModel.IsEntityPlaceable(entityId, coordinates, entityViewImmutableModel.Size))
	        {
		        MapModel.FillEntityMaskArea(entity, entityViewImmutableModel.Size, -1);
	        }

	        if (EntityService.IsSelected(entityId))
	        {
		        EntityDeselectedSignal.Dispatch(entityId);
		        MapModel.ClearSelectedEntityTiles();
		        EntitySetModel.ClearSelectedEntityViewsCoordinates();
	        }

	        BuildingViewController.RemoveBuildingView(entityId);

	        EntityViewRemovedSignal.Dispatch(entityId);

	        // Selected IDs are cleared only after EntityViewRemovedSignal, so its listeners can
	        // still tell that the removed entity was selected.
	        if (EntityService.IsSelected(entityId))
	        {
		        EntitySetModel.ClearSelectedEntityIDs();
	        }

	        // The model is removed and flushed before entityRemovedSignal, whose handler here
	        // cleans up collectors, storage and walkable nodes by ID alone.
	        EntitySetModel.RemoveEntity(entityId);
            EntitySetModel.FlushBuffer();

	        entityRemovedSignal.Dispatch(entityId);

	        HttpService.Request("update_homesite");
        }

        /// <summary>
        /// Batch form of RemoveEntity: entities leave the map, view and model one by one, then the
        /// selection is reset and the set flushed once.
        /// </summary>
        public void RemoveEntitities(IList<int> entityIds)
        {
	        Debug.Log("RemoveEntitities");

	        for (int i = 0; i < entityIds.Count; i++)
	        {
		        int entityId = entityIds[i];
		        EntityMutableModel entity = EntitySetModel.GetEntityModelByID(entityId);

		        EntityViewImmutableModel entityViewImmutableModel = EntityService.GetEntityViewDescription(entityId);

		        // A missing entity or view description returns from the whole method, so the
		        // remaining IDs, the selection reset, FlushBuffer and the server request are all
		        // skipped.
		        if (entity == null || entityViewImmutableModel == null)
		        {
			        return;
		        }

		        Vector2 coordinates = entity.Coordinates;
		        if (MapModel.IsEntityPlaceable(entityId, coordinates, entityViewImmutableModel.Size))
		        {
			        MapModel.FillEntityMaskArea(entity, entityViewImmutableModel.Size, -1);
		        }

		        BuildingViewController.RemoveBuildingView(entityId);

		        EntitySetModel.RemoveEntity(entityId);
	        }

	        // DeselectSelectedEntitiesSignal dispatches further only for a multi-selection with
	        // deselection enabled, so tiles, coordinates and IDs are also cleared directly here
	        // whenever anything was selected.
	        if (EntityService.IsAnySelected())
	        {
		        DeselectSelectedEntitiesSignal.Dispatch();
		        MapModel.ClearSelectedEntityTiles();
		        EntitySetModel.ClearSelectedEntityViewsCoordinates();
		        EntitySetModel.ClearSelectedEntityIDs();
	        }

	        EntitySetModel.FlushBuffer();
	        HttpService.Request("update_homesite");
        }

        /// <summary>
        /// Releases the builder tied to the entity's first builder contract. When one is attached,
        /// setting ContractId to 0 frees it, and pending work is started only if that contract's
        /// EndTime is still after the local clock. Saving and the menu refresh run whether or not a
        /// builder was found.
        /// </summary>
        public void RemoveEntityFromBuildersDock(int entityId)
		{
			Contract contract = ContractService.GetFirstBuilderContractForEntity(entityId);
			UnitRuntimeData builderData = BuilderService.GetBuilderAttachedToContract(contract);
			
			if (builderData != null)
			{
				builderData.ContractId = 0;
				BuilderFreedSignal.Dispatch();

				if (contract != null && contract.EndTime > System.DateTime.Now)
				{
					StartPendingEntityWorkSignal.Dispatch();
				}
			}


			SaveData();

			UpdateEntityMenuButtons(entityId);
		}

	    private void SaveData()
	    {
		    SaveEntitySetModelSignal.Dispatch();
	    }

	    /// <summary>
	    /// Deselecting and reselecting a selected, non-obstacle entity replays the select chain so
	    /// selection listeners react to its changed state; both steps still honour the deselection
	    /// and selection enable flags.
	    /// </summary>
	    private void UpdateEntityMenuButtons(int entityId)
	    {
			EntityMutableModel entityModel = EntitySetModel.GetEntityModelByID(entityId);
		    
			if (entityModel != null
			    && !ObstacleSetModel.EntityTypes.Contains(entityModel.Type) 
			    && EntityService.IsSelected(entityId))
			{
				DeselectEntitySignal.Dispatch(entityId);
				SelectEntitySignal.Dispatch(entityId);
			}
	    }


	    /// <summary>
	    /// Finds when the work counts as finished: start is the later of Created and StartTime, end
	    /// is start plus Duration seconds, and the result is the earlier of end and now. For
	    /// example Created at 0 s, StartTime at 300 s and Duration 600 give an end of 900 s; at now
	    /// 1200 s the result is 900 s, and at now 700 s it is 700 s. Without a contract the result
	    /// is now, and the entity must exist.
	    /// </summary>
	    public void InitializeEntityValuesAfterUpgrade(int entityID)
	    {
		    EntityMutableModel entityModel = EntitySetModel.GetEntityModelByID(entityID);

		    EntityType entityType = entityModel.Type;
		    DateTime completionTime = DateTime.Now;
		    Contract contract = ContractService.GetFirstContractForEntity(entityID);
		    if (contract != null)
		    {
			    DateTime startTime = contract.Created >= contract.StartTime ? contract.Created : contract.StartTime;
			    DateTime endTime = startTime.AddSeconds(contract.Duration);
			    completionTime = endTime >= DateTime.Now ? DateTime.Now : endTime;
		    }

		    // Only collector types hand this time to CollectorController.Discard.
		    if (entityType == jalnemex.strategy.entity.EntityType.WaterPump ||
		        entityType == jalnemex.strategy.entity.EntityType.GoldMine)
		    {
			    CollectorController.Discard(entityID, completionTime);
		    }
	    }

	    /// <summary>
	    /// The entity must exist, since its Type is read without a null check.
	    /// </summary>
	    private void InitializeEntityValuesAfterConstruction(int entityID)
	    {
		    EntityMutableModel entityModel = EntitySetModel.GetEntityModelByID(entityID);

		    EntityType entityType = entityModel.Type;

		    if (entityType == EntityType.BuildersDock)
		    {
			    // A builder is created only while the total stays below GetCummulativeUpTo(0) of
			    // the dock count config, so docks beyond that limit add no builder.
			    BuildingCountConfigEntry configEntry = GameConfigs.Get<BuildingCountConfigEntry>(EntityType.BuildersDock);
			    int max = configEntry.Counts.GetCummulativeUpTo(0);
			    if (BuilderService.GetTotalBuilderCount() < max)
			    {
				    BuilderService.CreateBuilder(entityID);
			    }
		    }

		    if (entityType == EntityType.WaterPump ||
		        entityType == EntityType.GoldMine)
		    {
			    // Same completion-time rule as InitializeEntityValuesAfterUpgrade, except that
			    // nothing is discarded when no contract is found.
			    Contract contract = ContractService.GetFirstContractForEntity(entityID);
			    if (contract != null)
			    {
				    DateTime startTime = contract.Created >= contract.StartTime ? contract.Created : contract.StartTime;
				    DateTime endTime = startTime.AddSeconds(contract.Duration);
				    DateTime completionTime = endTime >= DateTime.Now ? DateTime.Now : endTime;
				    CollectorController.Discard(entityID, completionTime);
			    }
		    }
	    }

	    /// <summary>
	    /// Only a TrainingCenter unlocks units: the unit list for its current level is looked up,
	    /// and each unit type without existing data gets level 0 data. Types that already exist are
	    /// skipped, so calling this after construction and after each upgrade only adds newly
	    /// listed types.
	    /// </summary>
	    public void UnlockArmyEntities(int entityID)
	    {
		    EntityMutableModel entityModel = EntitySetModel.GetEntityModelByID(entityID);

		    if (entityModel != null && entityModel.Type == jalnemex.strategy.entity.EntityType.TrainingCenter)
		    {
			    int level = entityModel.Level;
			    UnitUnlockData unitsData = UnitUnlockDatas.GetByOwner(level);

			    if (unitsData == null)
			    {
				    return;
			    }
			    
			    foreach (jalnemex.strategy.entity.EntityType unitEntityType in unitsData.Units)
			    {
				    bool exists = UnitTypeDatas.ExistsByOwner(unitEntityType);

				    if (!exists)
				    {
					    UnitTypeData unitTypeData = new UnitTypeData()
					                                {
						                                EntityType = unitEntityType,
						                                Level = 0 // this will be replaced by the upgrade/unique procedure after it was build.
					                                };

					    // The time-upgrade record is created only when Add reports success, and it
					    // is keyed by the ID of the added unit data.
					    if (UnitTypeDatas.Add(unitTypeData))
					    {
						    ArmyUnitTimeUpgradeSetModels.Add(new ArmyUnitTimeUpgradeMutableModel(){EntityId = unitTypeData.ID});
					    }
					    
				    }
			    }
		    }
	    }

	    /// <summary>
	    /// For the headquarters, records which building types its new level allows. A type is new
	    /// when its cumulative count up to the previous level is zero. For example, at level 3 with
	    /// non-zero counts Wall 25 and GoldMine 1, and level-2 cumulative counts Wall 50 and
	    /// GoldMine 0, only GoldMine is flagged new.
	    /// </summary>
	    public void AddNewEntities(int entityID)
	    {
		    EntityMutableModel entityModel = EntitySetModel.GetEntityModelByID(entityID);

		    if (entityModel != null && entityModel.Type == jalnemex.strategy.entity.EntityType.Headquarters)
		    {
			    Dictionary<jalnemex.strategy.entity.EntityType, int> counts = EntityCountService.GetNonZeroEntityCounts(entityModel.Level);
			    Dictionary<jalnemex.strategy.entity.EntityType, int> originalCounts = EntityCountService.GetCumulativeEntityCounts(entityModel.Level - 1);
			    Dictionary<jalnemex.strategy.entity.EntityType, NewEntityMutableModel> dict = new Dictionary<jalnemex.strategy.entity.EntityType, NewEntityMutableModel>();

			    foreach (KeyValuePair<jalnemex.strategy.entity.EntityType, int> pair in counts)
			    {
				    // Every key from counts must also be in originalCounts; a missing key makes
				    // the dictionary indexer throw KeyNotFoundException.
				    bool isNewEntity = originalCounts[pair.Key] == 0;
				    NewEntityMutableModel model = new NewEntityMutableModel(pair.Key, pair.Value, isNewEntity);
				    dict.Add(pair.Key, model);
			    }

			    NewEntityModel.AddItems(dict);
			    NewEntitiesUpdatedSignal.Dispatch(NewEntityModel.Total);
			    SaveNewEntityModelSignal.Dispatch();
		    }
	    }

	    /// <summary>
	    /// Listeners refresh unit counts before the army state is sent to the server.
	    /// </summary>
	    public void UpdateUnitCount()
	    {
		    UnitCountUpdatedSignal.Dispatch();
		    HttpService.Request("update_army");
	    }

	    /// <summary>
	    /// Hands on only a multi-selection, and only while deselection is enabled.
	    /// </summary>
	    public void DeselectSelectedEntities()
	    {
		    if (EntityService.IsMultiSelected() && EntitySetModel.EntityDeselectionEnabled)
		    {
			    DeselectEntitiesSignal.Dispatch(EntityService.GetSelectedEntityIDs());
		    }
	    }

	    private void DeselectEntities(List<int> ids)
	    {
		    if (EntitySetModel.EntityDeselectionEnabled)
		    {
			    // The IDs are copied before ClearSelectedEntityIDs so the dispatched list stays
			    // filled even if ids is the same collection that call empties.
			    List<int> deselectedIds = new List<int>(ids);
			    EntitySetModel.ClearSelectedEntityIDs();

			    MapModel.ClearSelectedEntityTiles();
			    EntitySetModel.ClearSelectedEntityViewsCoordinates();

			    EntitiesDeselectedSignal.Dispatch(deselectedIds);
		    }
	    }


	    /// <summary>
	    /// Creates a tumbstone at a given tile without selecting it; unlike AddNew it skips
	    /// EntityAddedSignal, so health, storage records and the selection flags are left
	    /// untouched, and IsBeingBuilt is false.
	    /// </summary>
	    public void AddTumbstone(Vector2 atCoordinates)
	    {
		    int id = EntitySetModel.GetMaxEntityID() + 1;

		    EntityMutableModel viewModel = new EntityMutableModel
		                                   {
			                                   Type = jalnemex.strategy.entity.EntityType.Tumbstone,
			                                   ID = id,
			                                   EntityState = EntityStateType.Idle,
			                                   IsGoingToBuild = true,
			                                   IsBeingBuilt = false
		                                   };

		    EntitySetModel.AddEntity(viewModel);

		    BuildingViewController.SpawnBuildingView(id);

		    // The view-added handler first places the entity near the camera, and MoveEntity then
		    // overrides that with the requested tile.
		    EntityViewAddedSignal.Dispatch(id);

		    MoveEntity(id, atCoordinates);

		    StartEntityConstructionSignal.Dispatch(id);
	    }

	    /// <summary>
	    /// Moves an entity to a tile chosen elsewhere, marks its footprint as selected in MapModel
	    /// and reports whether the spot is placeable; unknown entities and types without a view
	    /// description are ignored.
	    /// </summary>
	    public void MoveEntity(int entityId, Vector2 toCoordinates)
	    {
		    EntityMutableModel entity = EntitySetModel.GetEntityModelByID(entityId);
		    if (entity == null)
		    {
			    return;
		    }

		    EntityViewImmutableModel entityViewImmutableModel = EntityService.GetEntityViewDescription(entityId);

		    if (entityViewImmutableModel == null)
		    {
			    return;
		    }

		    entity.Coordinates = toCoordinates;

		    int entityTileSize = entityViewImmutableModel.Size;
		    MapModel.FillSelectedEntityTiles(toCoordinates, entityTileSize, entityId);

		    EntityViewRepositionedSignal.Dispatch(entityId, toCoordinates, MapModel.IsEntityPlaceable(entityId, toCoordinates, entityTileSize));
	    }
    }
}
