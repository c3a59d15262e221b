/*
 * Keeps one integer weight grid per registered unit type, covering every map cell. Each grid
 * scores cells by the building on them. On context start it subscribes to damage and destruction
 * signals, allocates the grids and pre-fills them, then clears all of them and writes the weight
 * of every building. After that, damage, destruction and AttackBuilding rewrite only the footprint
 * of the affected building. Ground-unit grids score a cell from visibility, targetability, health
 * and level. Flying-unit grids are skipped by recalculation, so they stay as cleared.
 * GetByTypeAndPosiiton reads a single cell.
 */
using jalnemex.core.context;
using jalnemex.core.extensions;
using jalnemex.core.pools;
using jalnemex.core.repositories;
using jalnemex.strategy.ai;
using jalnemex.strategy.ai.targeting;
using jalnemex.strategy.core;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.health;
using jalnemex.strategy.entity.stealth;
using jalnemex.strategy.scene.map;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using jalnemex.strategy.army;

namespace jalnemex.strategy.services
{
   public class MapWeightController : IContextLifetimeAware
   {
      /// <summary>
      /// Scales a building's health fraction in the weight formula, so full health contributes 9.
      /// </summary>
      public static readonly float HpPercentageMultiplier = 9f;
      public static readonly int EmptyWeight;
      public static readonly int FlyingWeight;
      public static readonly int FavoriteWeight;

      /// <summary>
      /// Weights is row-major and indexed row * ColumnCount + column, with one entry per map cell.
      /// </summary>
      public class UnitTypeMap
      {
         public EntityType EntityType;
         public int[] Weights;
      }

      /// <summary>
      /// Keyed by EntityType through the selector passed in the constructor, so FindByKey finds a
      /// unit type's grid.
      /// </summary>
      public UnindexedComponentRepository<UnitTypeMap, EntityType> UnitTypeMaps;

      /// <summary>
      /// Registers eight unit types. Their Weights stay null until PostConstruct, which needs the
      /// injected MapModel for the grid size.
      /// </summary>
      public MapWeightController()
      {
         UnitTypeMaps = new UnindexedComponentRepository<UnitTypeMap, EntityType>( x => x.EntityType );
         UnitTypeMaps.Add( new UnitTypeMap()
         {
            EntityType = EntityType.Gunner
         } );
         UnitTypeMaps.Add( new UnitTypeMap()
         {
            EntityType = EntityType.Sniper
         } );
         UnitTypeMaps.Add( new UnitTypeMap()
         {
            EntityType = EntityType.Goliath
         } );
         UnitTypeMaps.Add( new UnitTypeMap()
         {
            EntityType = EntityType.Thief
         } );
         UnitTypeMaps.Add( new UnitTypeMap()
         {
            EntityType = EntityType.FlameThrowerUnit
         } );
         UnitTypeMaps.Add( new UnitTypeMap()
         {
            EntityType = EntityType.Bomber
         } );
         UnitTypeMaps.Add( new UnitTypeMap()
         {
            EntityType = EntityType.AirBomber
         } );
         UnitTypeMaps.Add( new UnitTypeMap()
         {
            EntityType = EntityType.Aviator
         } );
      }

      [Inject]
      public IComponentRepository<OffenceData, EntityType> OffenceDatas { get; set; }

      [Inject]
      public IComponentRepository<UnitData, EntityType> UnitDatas { get; set; }

      [Inject]
      public IComponentRepository<EntityViewImmutableModel, EntityType> EntityViewImmutableModels { get; set; }

      [Inject]
      public MapModel MapModel { get; set; }

      [Inject]
      public EntitySetModel EntitySetModel { get; set; }

      [Inject]
      public GameEntityService GameEntityService { get; set; }

      [Inject]
      public EntityDestroyingSignal EntityDestroyingSignal { get; set; }

      [Inject]
      public DamageEntitySignal DamageEntitySignal { get; set; }

      [Inject]
      public EntityStealthService EntityStealthService { get; set; }

      /// <summary>
      /// Gives each registered type a fresh array of ColumnCount * RowCount cells. Flying types are
      /// filled with FlyingWeight, and the six ground types with EmptyWeight. Calling it again
      /// replaces the arrays.
      /// </summary>
      public void PostConstruct()
      {
         for ( int index = 0 ; index < UnitTypeMaps.Count() ; index++ )
         {
            var unitTypeMap = UnitTypeMaps[index];
            unitTypeMap.Weights = new int[MapModel.ColumnCount * MapModel.RowCount];
            switch ( unitTypeMap.EntityType )
            {
               case EntityType.Aviator :
               case EntityType.AirBomber :
                  for ( int weightIndex = 0 ; weightIndex < unitTypeMap.Weights.Length ; weightIndex++ )
                  {
                     unitTypeMap.Weights[weightIndex] = FlyingWeight;
                  }

                  break;
               case EntityType.Gunner :
               case EntityType.Sniper :
               case EntityType.Goliath :
               case EntityType.Thief :
               case EntityType.Bomber :
               case EntityType.FlameThrowerUnit :
                  for ( int weightIndex = 0 ; weightIndex < unitTypeMap.Weights.Length ; weightIndex++ )
                  {
                     unitTypeMap.Weights[weightIndex] = EmptyWeight;
                  }

                  break;
            }
         }
      }

      private void OnEntityDestroying( GameEntity entity )
      {
         RecalculateEntity( entity );
      }

      /// <summary>
      /// The damage amount is ignored; the building's weights are recomputed from its current
      /// health.
      /// </summary>
      private void OnEntityDamaged( GameEntity entity, float f )
      {
         RecalculateEntity( entity );
      }

      protected bool IsFlyingUnit( EntityType entityType )
      {
         switch ( entityType )
         {
            case EntityType.Aviator :
            case EntityType.AirBomber :
               return true;
            default :
               return false;
         }
      }

      /// <summary>
      /// Must follow PostConstruct, because Array.Clear needs the arrays it creates. Buildings are
      /// copied into a pooled list, and every grid is zeroed before recalculation, so cells with no
      /// building end at 0. The list goes back to the pool afterwards.
      /// </summary>
      public void CreateUnitTypeMaps()
      {
         var buildings = ListPool<EntityMutableModel>.Allocate();
         buildings.AddRange( EntitySetModel.EntityInstances.Values );
         for ( int index = 0 ; index < UnitTypeMaps.Count() ; index++ )
         {
            var unitTypeMap = UnitTypeMaps[index];

            System.Array.Clear( unitTypeMap.Weights, 0, unitTypeMap.Weights.Length );
         }

         RecalculateBuildings( buildings );
         ListPool<EntityMutableModel>.Free( ref buildings );
      }

      /// <summary>
      /// For each ground unit type, writes a weight over the footprint of each listed building.
      /// modifier scales every visible building's weight: AttackBuilding passes 0.9, and everything
      /// else passes 1.
      /// </summary>
      private void RecalculateBuildings( List<EntityMutableModel> entityMutableModels, float modifier = 1 )
      {
         for ( int index = 0 ; index < UnitTypeMaps.Count() ; index++ )
         {
            var unitTypeMap = UnitTypeMaps[index];
            if ( IsFlyingUnit( unitTypeMap.EntityType) )
            {
               continue;
            }
            var offenceData = OffenceDatas.GetByOwner( unitTypeMap.EntityType );
            var favoriteTargetType = offenceData.PreferredTarget;
            var targetTypeData = offenceData.TargetType;

            var favoriteTargetAnyType = favoriteTargetType & TargetType.AnyTarget;
            var targetAnyType = targetTypeData & TargetType.AnyTarget;
            var targetAnyAltitude = ( targetTypeData & TargetType.AnyAltitude );
            
            var canBeTargeted = false;

            for ( int mapCellIndex = 0 ; mapCellIndex < entityMutableModels.Count ; mapCellIndex++ )
            {
               var entityMutableModel = entityMutableModels[mapCellIndex];
               var other = GameEntity.Building( entityMutableModel.ID );

               var targetData = GameEntityService.GetTargetData( other );
               if(targetData == null)
                  continue;
               
               var otherEntityTargetType = targetData.TargetType;
               var otherTargetAnyType = otherEntityTargetType & TargetType.AnyTarget;
               
               canBeTargeted |= targetAnyAltitude != 0 && (favoriteTargetAnyType & otherTargetAnyType) != 0;
            }
            
            for ( int mapCellIndex = 0 ; mapCellIndex < entityMutableModels.Count ; mapCellIndex++ )
            {
               var entityMutableModel = entityMutableModels[mapCellIndex];
               var other = GameEntity.Building( entityMutableModel.ID );

               var otherEntityType = GameEntityService.GetEntityType( other );
               var otherViewImmutableModel = EntityViewImmutableModels.GetByOwner( otherEntityType );
               var size = otherViewImmutableModel.Size;
               var healthPercentage = GameEntityService.GetHealth( other );
               var MaxHealth = GameEntityService.GetMaxHealth( other );
               Vector2 coordinates = entityMutableModel.Coordinates;
               var isVisible = EntityStealthService.IsVisible( entityMutableModel.ID );
               
               // Scoring, checked in order. A hidden building weighs 0. A building without target
               // data weighs 2 if a unit can walk through it, otherwise 10000. A targetable
               // building with no health gets EmptyWeight. A building matching both the preferred
               // and the allowed target kinds gets FavoriteWeight. Any other building gets
               // floor(hp / maxHp * 9 + level / 2).
               var weight = 0;
               if ( !isVisible )
               {
                  weight = 0;
               }
               else
               {
                  
                  var targetData = GameEntityService.GetTargetData( other );
                  if ( targetData == null )
                  {
                     if ( IsWalkthroughObstalce( other ) )
                     {
                        weight = 2;
                     }
                     else
                     {
                        weight = 10000;
                     }
                  }
                  else
                  {
                     var otherEntityTargetType = targetData.TargetType;
                     var otherTargetAnyType = otherEntityTargetType & TargetType.AnyTarget;
                     
                     // PreferredTarget and TargetType were masked to AnyTarget bits. A building is
                     // a favorite only if it shares a bit with both of them.
                     bool targetContainsAny = 0 != (favoriteTargetAnyType & otherTargetAnyType);
                     var isMatch = 0 != (targetAnyType & otherTargetAnyType);

                     if ( healthPercentage <= 0 )
                     {
                        weight = EmptyWeight;
                     }
                     else if ( targetContainsAny && isMatch )
                     {
                        weight = FavoriteWeight;
                     }
                     else
                     {
                        // healthPercentage holds raw hitpoints, so dividing by MaxHealth gives the
                        // fraction. Example: 50 of 100 hitpoints at level 3 gives floor(4.5 + 1.5)
                        // = 6.
                        weight = Mathf.FloorToInt( ( healthPercentage / MaxHealth * HpPercentageMultiplier ) + entityMutableModel.Level / 2f );
                     }
                  }
                  
                  // Example: with AttackBuilding's 0.9, a weight of 6 becomes round(5.4) = 5, and
                  // 10000 becomes 9000.
                  weight = Mathf.RoundToInt( weight * modifier );
               }

               for ( int heightMapCellIndex = 0 ; heightMapCellIndex < size ; heightMapCellIndex++ )
               {
                  for ( int widthMapCellIndex = 0 ; widthMapCellIndex < size ; widthMapCellIndex++ )
                  {
                     // Rounds the building's coordinates to a cell, then indexes row-major. On 50
                     // columns, a size-2 building at (10, 3) writes tiles 160, 161, 210 and 211.
                     int tileID = Mathf.RoundToInt( coordinates.y + heightMapCellIndex ) * MapModel.ColumnCount + Mathf.RoundToInt( coordinates.x + widthMapCellIndex );
                     unitTypeMap.Weights[tileID] = weight;
                  }
               }
            }
         }
      }

      /// <summary>
      /// Obstacles without target data that weigh 2 instead of 10000. Each type listed here is also
      /// in GameEntityService's obstacle set.
      /// </summary>
      protected bool IsWalkthroughObstalce( GameEntity gameEntity )
      {
         switch ( GameEntityService.GetEntityType( gameEntity ) )
         {
            case EntityType.Junk :
            case EntityType.Log :
            case EntityType.Rock1 :
            case EntityType.Rock2 :
            case EntityType.Tires :
            case EntityType.Tree1 :
            case EntityType.Tree2 :
            case EntityType.Altar :
               return true;
            default :
               return false;
         }
      }

      /// <summary>
      /// Units are ignored. For a building, its model is wrapped in a pooled one-item list, so only
      /// its footprint is rewritten, in every ground grid.
      /// </summary>
      private void RecalculateEntity( GameEntity entity, float modifier = 1 )
      {
         if ( entity.Type != GameEntityType.Building )
            return;

         var mutableEntityModel = EntitySetModel.EntityInstances.TryGet( entity.ID );

         var entityMutableModels = ListPool<EntityMutableModel>.Allocate();
         entityMutableModels.Add( mutableEntityModel );
         RecalculateBuildings( entityMutableModels, modifier );
         ListPool<EntityMutableModel>.Free( ref entityMutableModels );
      }

      /// <summary>
      /// Floors the coordinate to a cell: (10.6, 3.2) on a 50-column map reads tile 160. It returns
      /// false with weight 0 when the type has no grid or the tile lies past the end of the grid.
      /// </summary>
      public bool GetByTypeAndPosiiton( EntityType entityType, Coordinate coordinate, out int weight )
      {
         weight = 0;
         var unitTypeMap = UnitTypeMaps.FindByKey( entityType );
         if ( unitTypeMap == null )
         {
            return false;
         }

         int columnCount = Mathf.FloorToInt( coordinate.X );

         int rowCount = Mathf.FloorToInt( coordinate.Y );
         int tileID = rowCount * MapModel.ColumnCount + columnCount;
         if ( unitTypeMap.Weights.Length <= tileID )
         {
            return false;
         }
         weight = unitTypeMap.Weights[tileID];
         return true;
      }

      /// <summary>
      /// Subscribes first, then allocates the grids, then fills them with all buildings.
      /// </summary>
      public void OnContextStart( JalnemexContext context )
      {
         DamageEntitySignal.AddListener( OnEntityDamaged );
         EntityDestroyingSignal.AddListener( OnEntityDestroying );
         PostConstruct();
         CreateUnitTypeMaps();
      }

      /// <summary>
      /// Unsubscribes only; the grids keep their last weights.
      /// </summary>
      public void OnContextDestroy( JalnemexContext context )
      {
         DamageEntitySignal.RemoveListener( OnEntityDamaged );
         EntityDestroyingSignal.RemoveListener( OnEntityDestroying );
      }

      /// <summary>
      /// Recomputes the building's weights at 90 percent of their normal value.
      /// </summary>
      public void AttackBuilding( GameEntity gameEntity )
      {
         RecalculateEntity( gameEntity, 0.9f );
      }
   }
}
