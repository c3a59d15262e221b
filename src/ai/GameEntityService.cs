/*
 * Answers questions about a game entity, which is either a unit or a building identified by its
 * type and ID. Units are looked up through their runtime record and then unit type or unit data.
 * Buildings are looked up through the entity set model. The resolved entity type then keys the
 * offence, target, projectile, view-size and obstacle lookups. The resolved level picks the
 * projectile effect for the damage and range queries. Apart from filling a caller's buffer, the
 * only state it changes is a unit's runtime coordinate.
 */
using System;
using System.Collections.Generic;
using jalnemex.core.collections;
using jalnemex.core.extensions;
using jalnemex.core.repositories;
using jalnemex.strategy.ai.targeting;
using jalnemex.strategy.army;
using jalnemex.strategy.core;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.health;
using jalnemex.strategy.entity.projectile;
using jalnemex.strategy.entity.stealth;
using jalnemex.strategy.pathfinding;
using jalnemex.strategy.scene.map;
using UnityEngine;

namespace jalnemex.strategy.ai
{
   public class GameEntityService
   {
      [Inject]
      public IComponentRepository<OffenceData, EntityType> OffenceDatas { get; set; }

      [Inject]
      public IComponentRepository<TargetData, EntityType> TargetDatas { get; set; }

      [Inject]
      public IComponentRepository<ProjectileImmutableModel, EntityType> ProjectileImmutableModels { get; set; }

      [Inject]
      public EntitySetModel EntitySetModel { get; set; }

      [Inject]
      public ICrudRepository<UnitRuntimeData> UnitRuntimeDatas { get; set; }

      [Inject]
      public ICrudRepository<UnitTypeData> UnitTypeDatas { get; set; }

      [Inject]
      public IReadOnlyRepository<UnitData> UnitDatas { get; set; }

      [Inject]
      public ICrudRepository<jalnemex.strategy.contracts.model.Contract> Contracts { get; set; }

      [Inject]
      public EntityHealthService EntityHealthService { get; set; }

      [Inject]
      public EntityService EntityService { get; set; }

      /// <summary>
      /// Returns the entity's origin cell, or Coordinate.Empty when the unit record or building
      /// model is missing or the type is neither. For a building, the model is checked first, and
      /// then its coordinates are read from the EntityInstances entry under that model's ID.
      /// </summary>
      public Coordinate GetCoordinatePosition( GameEntity gameEntity )
      {
         switch ( gameEntity.Type )
         {
            case GameEntityType.Unit :
               var unitRuntimeData = UnitRuntimeDatas.GetByID( gameEntity.ID );
               if ( unitRuntimeData == null )
                  return Coordinate.Empty;
               return unitRuntimeData.Coordinate;
            case GameEntityType.Building :
               var entityMutableModel = EntitySetModel.GetEntityModelByID( gameEntity.ID );
               if ( entityMutableModel != null )
               {
                  // A missing instance entry also gives Coordinate.Empty rather than a partial
                  // position.
                  var entityModelAtIndex = EntitySetModel.EntityInstances.TryGet( entityMutableModel.ID );
                  return entityModelAtIndex != null ? Coordinate.FromVector2(entityModelAtIndex.Coordinates ) : Coordinate.Empty;
               }
               break;
         }
         return Coordinate.Empty;
      }

      /// <summary>
      /// A unit fills one cell, so its center is the origin plus half a cell on each axis: a unit
      /// at (3, 7) is centered at (3.5, 7.5). Buildings take their view center from EntityService,
      /// converted from a Vector2.
      /// </summary>
      public Coordinate GetCenterCoordinatePosition( GameEntity gameEntity )
      {
         switch ( gameEntity.Type )
         {
            case GameEntityType.Unit :
               var unitRuntimeData = UnitRuntimeDatas.GetByID( gameEntity.ID );
               return unitRuntimeData.Coordinate + new Coordinate(0.5f, 0.5f);
            case GameEntityType.Building :
               var viewCenterCoordinates = EntityService.GetViewCenterCoordinates( gameEntity.ID );
               return Coordinate.FromVector2( viewCenterCoordinates );
         }
         return Coordinate.Empty;
      }

      /// <summary>
      /// Measures from center to center, so a large building is measured from its view center and
      /// not from its origin corner.
      /// </summary>
      public float DistanceBetweenCenters( GameEntity first, GameEntity second )
      {
         var firstCoordinate = GetCenterCoordinatePosition( first );
         var secondCoordinate = GetCenterCoordinatePosition( second );
         return Coordinate.Distance( firstCoordinate, secondCoordinate );
      }

      [Inject]
      public MapService MapService { get; set; }

      /// <summary>
      /// Converts the center grid coordinate to a world position through MapService.
      /// </summary>
      public Vector3 GetCenterWorldPosition( GameEntity gameEntity )
      {
         return MapService.GetPosition( GetCenterCoordinatePosition( gameEntity ) );
      }

      /// <summary>
      /// Only units move. Buildings ignore the call, and a unit with no runtime record is left as
      /// it is, without an error.
      /// </summary>
      public void SetCoordinatePosition( GameEntity gameEntity, Coordinate coordinate )
      {
         switch ( gameEntity.Type )
         {
            case GameEntityType.Unit :
               var unitRuntimeData = UnitRuntimeDatas.GetByID( gameEntity.ID );
               if ( unitRuntimeData != null )
               {
                  unitRuntimeData.Coordinate = coordinate;
               }

               break;
            case GameEntityType.Building :
               break;
         }
      }

      /// <summary>
      /// A unit's type is found through the runtime record's MutableEntityID in UnitTypeDatas. This
      /// differs from GetUnitData, which follows EntityId into UnitDatas. A building takes its type
      /// straight from its entity model. Missing type data or a missing building model gives
      /// EntityType.None.
      /// </summary>
      public EntityType GetEntityType( GameEntity gameEntity )
      {
         switch ( gameEntity.Type )
         {
            case GameEntityType.Unit :
               var unitRuntimeData = UnitRuntimeDatas.GetByID( gameEntity.ID );
               var mutableEntityId = unitRuntimeData.MutableEntityID;
               var unitData = UnitTypeDatas.GetByID( mutableEntityId );
               if ( unitData == null )
               {
                  return EntityType.None;
               }

               return unitData.EntityType;
            case GameEntityType.Building :
               var mutableEntity = EntitySetModel.GetEntityModelByID( gameEntity.ID );
               if ( mutableEntity != null )
               {
                  return mutableEntity.Type;
               }

               break;
         }
         return EntityType.None;
      }


      /// <summary>
      /// None and Building both get MovementMask.None, as does a unit without unit data. Any other
      /// GameEntityType value throws ArgumentOutOfRangeException.
      /// </summary>
      public MovementMask GetMovementMask( GameEntity gameEntity )
      {
         switch (gameEntity.Type)
         {
            case GameEntityType.None :
            case GameEntityType.Building :
               return MovementMask.None;
            case GameEntityType.Unit :
               var unitData = GetUnitData( gameEntity );
               if ( unitData == null )
               {
                  return MovementMask.None;
               }
               return unitData.MovementMask;
         }

         throw new ArgumentOutOfRangeException();
      }

      /// <summary>
      /// Chains the entity's movement mask into the mask translation below.
      /// </summary>
      public NodeType GetPathfindingMask( GameEntity gameEntity )
      {
         MovementMask movementMask = GetMovementMask( gameEntity );

         return GetPathfindingMask( movementMask );
      }

      /// <summary>
      /// Entity types that IsObstacle reports as obstacles, compared with
      /// EntityTypeEqualityComparer.Default.
      /// </summary>
      private readonly HashSet<EntityType> Obstacles = new HashSet<EntityType>( EntityTypeEqualityComparer.Default )
      {
         EntityType.BuildersDock,
         EntityType.Airplane,
         EntityType.Car,
         EntityType.Junk,
         EntityType.Log,
         EntityType.Rock1,
         EntityType.Rock2,
         EntityType.Rock3,
         EntityType.Rock4,
         EntityType.Rock5,
         EntityType.Stump1,
         EntityType.Stump2,
         EntityType.Tires,
         EntityType.Tree1,
         EntityType.Tree2,
         EntityType.Altar,
         EntityType.Bomb,
         EntityType.Bones1,
         EntityType.Bones2,
         EntityType.Bones3,
         EntityType.Egg,
         EntityType.Rock6
      };

      /// <summary>
      /// The result starts as Air, so every mask includes Air. Walls and Buildings each also add
      /// Land. For example, Land|Walls gives Air|Land|Wall, and MovementMask.None gives Air alone.
      /// </summary>
      public NodeType GetPathfindingMask( MovementMask movementMask )
      {
         var nodeType = NodeType.Air;
         if ( ( movementMask & MovementMask.Land ) != MovementMask.None )
         {
            nodeType |= NodeType.Land;
         }

         if ( ( movementMask & MovementMask.Walls ) != MovementMask.None )
         {
            nodeType |= NodeType.Land;
            nodeType |= NodeType.Wall;
         }

         if ( ( movementMask & MovementMask.Buildings ) != MovementMask.None )
         {
            nodeType |= NodeType.Land;
            nodeType |= NodeType.Building;
         }

         if ((movementMask & MovementMask.Air) == MovementMask.Air)
         {
            nodeType |= NodeType.Air;
         }

         return nodeType;
      }

      /// <summary>
      /// Returns null for None, for buildings and for a unit with no runtime record. Otherwise it
      /// follows the record's EntityId into UnitDatas.
      /// </summary>
      public UnitData GetUnitData( GameEntity gameEntity )
      {
         switch ( gameEntity.Type )
         {
            case GameEntityType.None :
            case GameEntityType.Building :
               return null;
            case GameEntityType.Unit :
               var unitRuntimeData = UnitRuntimeDatas.GetByID( gameEntity.ID );
               if ( unitRuntimeData == null )
               {
                  return null;
               }

               var entityId = unitRuntimeData.EntityId;
               return UnitDatas.GetByID( entityId );
         }

         return null;
      }

      /// <summary>
      /// Offence and target data are shared by every entity of a type and found by GetByOwner. If
      /// the type cannot be resolved, EntityType.None is passed as the owner.
      /// </summary>
      public OffenceData GetOffenceData( GameEntity gameEntity )
      {
         var entityType = GetEntityType( gameEntity );
         var offencePoint = OffenceDatas.GetByOwner( entityType );
         return offencePoint;
      }

      public TargetData GetTargetData( GameEntity gameEntity )
      {
         var entityType = GetEntityType( gameEntity );
         var targetData = TargetDatas.GetByOwner( entityType );
         return targetData;
      }

      /// <summary>
      /// Follows the entity's offence data to its ProjectileType and returns that projectile's
      /// model.
      /// </summary>
      public ProjectileImmutableModel GetProjectile( GameEntity gameEntity )
      {
         var offenceData = GetOffenceData( gameEntity );
         var projectileType = offenceData.ProjectileType;
         return ProjectileImmutableModels.GetByOwner( projectileType );
      }

      /// <summary>
      /// A unit's speed is the BaseMovementSpeed of its unit data, reached through EntityId. Every
      /// other entity type gets 0.
      /// </summary>
      public float GetMovementSpeed( GameEntity gameEntity )
      {
         if ( gameEntity.Type == GameEntityType.Unit )
         {
            var unitRuntimeData = UnitRuntimeDatas.GetByID( gameEntity.ID );
            var unitData = UnitDatas.GetByID( unitRuntimeData.EntityId );
            return unitData.BaseMovementSpeed;
         }
         return 0;
      }

      /// <summary>
      /// The entity's level indexes the projectile's ProjectileEffects, so level 2 picks entry 2. A
      /// negative level gives null. The result is also null when that entry is not a
      /// ProjectileDamageEffect.
      /// </summary>
      public ProjectileDamageEffect GetDamageEffect( GameEntity gameEntity )
      {
         var projectileType = GetProjectile( gameEntity );
         var level = GetLevel( gameEntity );
         if ( level < 0 )
         {
            return null;
         }

         var projectileEffect = projectileType.ProjectileEffects.TryGet( level );
         return projectileEffect as ProjectileDamageEffect;
      }

      /// <summary>
      /// Same lookup as GetDamageEffect, but it accepts any effect that implements
      /// IHaveTriggerRange.
      /// </summary>
      public IHaveTriggerRange GetRangedEffect( GameEntity gameEntity )
      {
         var projectileType = GetProjectile( gameEntity );
         var level = GetLevel( gameEntity );
         if ( level < 0 )
         {
            return null;
         }

         var projectileEffect = projectileType.ProjectileEffects.TryGet( level );
         return projectileEffect as IHaveTriggerRange;
      }

      /// <summary>
      /// -1 is the "no level" marker for None, a missing runtime record, missing unit type data or
      /// a missing building model; the effect lookups above test for it. A unit's level comes from
      /// UnitTypeDatas through MutableEntityID, and a building's from its model.
      /// </summary>
      public int GetLevel( GameEntity gameEntity )
      {
         switch ( gameEntity.Type )
         {
            case GameEntityType.None :
               return -1;
            case GameEntityType.Unit :
               var unitRuntimeData = UnitRuntimeDatas.GetByID( gameEntity.ID );
               if ( unitRuntimeData == null )
               {
                  return -1;
               }

               var unitData = UnitTypeDatas.GetByID( unitRuntimeData.MutableEntityID );
               if ( unitData == null )
               {
                  return -1;
               }
               return unitData.Level;
            case GameEntityType.Building :
               var mutableEntity = EntitySetModel.GetEntityModelByID( gameEntity.ID );
               if ( mutableEntity == null )
               {
                  return -1;
               }

               return mutableEntity.Level;
         }
         return -1;
      }

      /// <summary>
      /// Buildings never hold a contract, and a unit with no runtime record counts as having none.
      /// Any other type, including None, throws ArgumentOutOfRangeException.
      /// </summary>
      public bool HasContract( GameEntity gameEntity )
      {
         switch ( gameEntity.Type )
         {
            case GameEntityType.Unit :
               var unitRuntimeData = UnitRuntimeDatas.GetByID( gameEntity.ID );
               if ( unitRuntimeData == null )
               {
                  return false;
               }

               return unitRuntimeData.HasContract;
            case GameEntityType.Building :
               return false;
         }

         throw new ArgumentOutOfRangeException();
      }

      /// <summary>
      /// Follows the unit's ContractId to its contract and returns the building whose ID is the
      /// contract's EntityId. GameEntity.Empty comes back for non-units or when either lookup
      /// fails.
      /// </summary>
      public GameEntity GetContractBuilding( GameEntity gameEntity )
      {
         if ( gameEntity.Type == GameEntityType.Unit )
         {
            var unitRuntimeData = UnitRuntimeDatas.GetByID( gameEntity.ID );
            if ( unitRuntimeData == null )
            {
               return GameEntity.Empty;
            }

            var contract = Contracts.GetByID( unitRuntimeData.ContractId );
            if ( contract == null )
            {
               return GameEntity.Empty;
            }

            return GameEntity.Building( contract.EntityId );
         }

         return GameEntity.Empty;
      }

      public bool IsEntityAlive( GameEntity targetEntity )
      {
         return EntityHealthService.IsAlive( targetEntity );
      }

      [Inject]
      public EntityStealthService EntityStealthService { get; set; }

      /// <summary>
      /// Visibility is looked up by ID alone, without the entity type.
      /// </summary>
      public bool IsEntityVisible( GameEntity gameEntity )
      {
         return EntityStealthService.IsVisible( gameEntity.ID );
      }

      [Inject]
      public PathSeekerModel PathSeekerModel { get; set; }

      [Inject]
      public MapModel MapModel { get; set; }

      /// <summary>
      /// Coordinates are floored to a node index. The bounds test rejects X == columns and Y ==
      /// rows, which lie past the last node.
      /// </summary>
      public bool GetBuildingAtPosition( Coordinate coordinate, out GameEntity gameEntity )
      {
         gameEntity = GameEntity.Empty;

         // NodeSearchFieldMap is indexed [column, row], so dimension 0 counts columns and
         // dimension 1 counts rows.
         int columns = PathSeekerModel.NodeSearchFieldMap.GetLength( 0 );
         int rows = PathSeekerModel.NodeSearchFieldMap.GetLength( 1 );

         if ( coordinate.X < 0 || coordinate.X >= columns || coordinate.Y < 0 || coordinate.Y >= rows )
         {
            return false;
         }

         // For example, the coordinate (4.7, 2.2) reads node [4, 2].
         var node = PathSeekerModel.NodeSearchFieldMap[Mathf.FloorToInt( coordinate.X ), Mathf.FloorToInt( coordinate.Y )];

         var tileID = node.TileID;
         // EntityMask holds, per tile, the ID that becomes the building entity. Only values above
         // zero count, so zero means no building on that tile.
         var entityMaskID = MapModel.EntityMask[tileID];
         if ( entityMaskID > 0 )
         {
            gameEntity = GameEntity.Building( entityMaskID );
            return true;
         }

         return false;
      }

      /// <summary>
      /// Units are scanned first, in repository index order, and matched by UnitData.Type, so a
      /// matching unit always wins over a building. Only then is EntityService asked for the first
      /// building of the type, where a negative ID means there is none.
      /// </summary>
      public bool GetFirstOfType( EntityType entityType, out GameEntity gameEntity )
      {
         gameEntity = GameEntity.Empty;

         for ( int index = 0 ; index < UnitRuntimeDatas.Count() ; index++ )
         {
            var unitRuntimeData = UnitRuntimeDatas[index];
            var unitData = UnitDatas.GetByID( unitRuntimeData.EntityId );
            if ( unitData.Type == entityType )
            {
               gameEntity = GameEntity.Unit( unitRuntimeData.ID );
               return true;
            }
         }

         var entityID = EntityService.GetFirstEntityID( entityType );
         if ( entityID >= 0 )
         {
            gameEntity = GameEntity.Building( entityID );
            return true;
         }

         return false;
      }

      public float GetHealth( GameEntity gameEntity )
      {
         return EntityHealthService.GetHitpoints( gameEntity );
      }

      public float GetMaxHealth( GameEntity gameEntity )
      {
         return EntityHealthService.GetMaxHitpoints( gameEntity );
      }

      [Inject]
      public IComponentRepository<EntityViewImmutableModel, EntityType> EntityViewImmutableModels { get; set; }

      /// <summary>
      /// A unit fills one cell. A building's side length comes from its view model, so its
      /// footprint is Size by Size cells. None gives 0.
      /// </summary>
      public int GetSize( GameEntity gameEntity )
      {
         switch ( gameEntity.Type )
         {
            case GameEntityType.Unit :
               return 1;
            case GameEntityType.Building :
               var entityType = GetEntityType( gameEntity );
               var entityViewImmutableModel = EntityViewImmutableModels.GetByOwner( entityType );
               return entityViewImmutableModel.Size;
         }

         return 0;
      }

      /// <summary>
      /// Adds the tile ID of each footprint cell, row-major with ColumnCount cells per row,
      /// starting from the origin cell. On a 50-column map, a size-2 building at (10, 3) adds 160,
      /// 161, 210 and 211. Entries already in the buffer stay, a size of 0 adds nothing, and the
      /// result is always true.
      /// </summary>
      public bool FillCellIDs( GameEntity gameEntity, HashSet<int> buffer )
      {
         int size = GetSize( gameEntity );
         Coordinate coordinatePosition = GetCoordinatePosition( gameEntity );

         for ( int y = 0 ; y < size ; y++ )
         {
            for ( int x = 0 ; x < size ; x++ )
            {
               int tileID = Mathf.FloorToInt( ( coordinatePosition.Y + y ) * MapModel.ColumnCount + coordinatePosition.X + x );
               buffer.Add( tileID );
            }
         }

         return true;
      }

      /// <summary>
      /// Tests the entity's resolved type against the Obstacles set.
      /// </summary>
      public bool IsObstacle( GameEntity gameEntity )
      {
         return Obstacles.Contains( GetEntityType( gameEntity ) );
      }
   }
}
