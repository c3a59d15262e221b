/*
 * Turns battle events into one-shot effects on a BattleAnimationView. These events are unit spawn,
 * entity destruction, target selection, a bomber's detonation and currency collection. Each
 * handler finds a world position through MapService, reads the animation path for its
 * AnimationType from GameConfigs and picks one of the view's serialized prefabs. It spawns nothing
 * when the config has no entry. Effects are keyed by entity ID and path, so a repeated event for
 * the same entity replays its running effect instead of adding a second one.
 */
using jalnemex.core.persistance;
using jalnemex.core.repositories;
using jalnemex.strategy.ai;
using jalnemex.strategy.army;
using jalnemex.strategy.army.controller;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.health;
using UnityEngine;
using jalnemex.strategy.core;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.services;

namespace jalnemex.strategy.animation
{
	public class BattleAnimationMediator : AnimationMediator
	{
		#region Injections

		[Inject]
		public global::animation.BattleAnimationView View { get; set; }

		[Inject]
		public UnitSpawnedSignal UnitSpawnedSignal { get; set; }
		
		[Inject] 
		public EntityDestroyedSignal EntityDestroyedSignal { get; set; }
		
		[Inject] 
		public SetEntityTargetSignal SetEntityTargetSignal { get; set; }

		[Inject]
		public global::army.controller.UnitDetonatedSignal UnitDetonatedSignal { get; set; }

		[Inject]
		public ICrudRepository<UnitRuntimeData> UnitMutableModels { get; set; }

		[Inject]
		public IReadOnlyRepository<UnitData> UnitDatas { get; set; }

		[Inject]
		public GameConfigs GameConfigs { get; set; }
      
		#endregion

		public override void OnRegister()
		{
			// The view is initialized before any listener is added, because every handler calls
			// SpawnWithPrefab, which needs the view's lists.
			base.OnRegister();
			
			View.Initialize(ResourceProvider);

			UnitSpawnedSignal.AddListener(UnitSpawned);
			EntityCurrencyAnimationSignal.AddListener(PlayEntityCurrencyAnimation);
			EntityDestroyedSignal.AddListener(HandleEntityDestroyedSignal);
			SetEntityTargetSignal.AddListener(HandleSetEntityTargetSignal);
			UnitDetonatedSignal.AddListener(HandleUnitDetonatedSignal);
		}

		public override void OnRemove()
		{
			// Listeners are removed before the view is torn down, so no handler can spawn into a
			// deinitialized view.
			UnitSpawnedSignal.RemoveListener(UnitSpawned);
			EntityCurrencyAnimationSignal.RemoveListener(PlayEntityCurrencyAnimation);
			EntityDestroyedSignal.RemoveListener(HandleEntityDestroyedSignal);
			SetEntityTargetSignal.RemoveListener(HandleSetEntityTargetSignal);
			UnitDetonatedSignal.RemoveListener(HandleUnitDetonatedSignal);
			View.Deinitialize();
			
			base.OnRemove();
		}

		private void HandleSetEntityTargetSignal(EntityTargetingInfo obj)
		{
			AnimationModel animationModel = GameConfigs.Get<AnimationModel>(AnimationType.TargetAcquired);

			if (animationModel != null)
			{
				// Keyed by the target's ID, so choosing the same target again replays its marker.
				View.SpawnWithPrefab(obj.Target.ID, animationModel.Path, obj.TargetCenterPosition, View.Targeting);
			}
		}

		private void HandleEntityDestroyedSignal(GameEntity gameEntity)
		{
			// Entity types other than Building and Unit produce no effect.
			switch (gameEntity.Type)
			{
				case GameEntityType.Building:
					BuildingDestroyed(gameEntity.ID);
					break;
				case GameEntityType.Unit:
					UnitDestroyed(gameEntity.ID);
					break;
			}
		}

		private void UnitSpawned(int id)
		{
			// A unit with no runtime data is skipped without an effect.
			UnitRuntimeData unitRuntimeData = UnitMutableModels.GetByID(id);

			if (unitRuntimeData != null)
			{
				Coordinate coordinates = unitRuntimeData.Coordinate;
				Vector3 worldCoordinates = MapService.GetPosition(coordinates);
    
				AnimationModel animationModel = GameConfigs.Get<AnimationModel>(AnimationType.UnitPlaced);
				
				if (animationModel != null)
				{
					View.SpawnWithPrefab(id, animationModel.Path, worldCoordinates, View.UnitBirth);
				}
			}
		}

		private void PlayEntityCurrencyAnimation(int entityId, CurrencyType currencyType)
		{
			if (EntitySetModel.EntityInstances.ContainsKey(entityId))
			{
				EntityMutableModel model = EntitySetModel.GetEntityModelByID(entityId);
        
				if (model != null)
				{	
					Vector2 coords = model.Coordinates;
					Vector3 worldCoordinates = MapService.GetPosition(coords);

					AnimationModel animationModel = null;
					GameObject prefab = null;

					// Only Water and Gold have an effect; any other currency leaves the model
					// null, so nothing spawns.
					switch (currencyType)
					{
						case CurrencyType.Water:
							animationModel = GameConfigs.Get<AnimationModel>(AnimationType.CollectWaterBattle);
							prefab = View.CollectWater;
							break;
						case CurrencyType.Gold:
							animationModel = GameConfigs.Get<AnimationModel>(AnimationType.CollectGoldBattle);
							prefab = View.CollectGold;
							break;
					}

					if (animationModel != null)
					{
						View.SpawnWithPrefab(entityId, animationModel.Path, worldCoordinates, prefab);
					}
				}
			}
		}

		[Inject]
		public EntityService EntityService { get; set; }
		
		private void BuildingDestroyed(int id)
		{
			EntityMutableModel entityModelMutable = EntitySetModel.GetEntityModelByID(id);
			EntityMutableModel entity = EntitySetModel.GetEntityModelByID(id);

			if (entityModelMutable != null && entity != null)
			{	
				AnimationModel animationModel = null;
				GameObject prefab = null;
				EntityViewImmutableModel entityView = EntityService.GetEntityViewDescription(id);
				
				// Walls and army camps have their own blasts; every other building's blast is
				// chosen by its footprint size.
				if (entityModelMutable.Type == EntityType.Wall)
				{
					animationModel = GameConfigs.Get<AnimationModel>(AnimationType.WallBlast);
					prefab = View.BlastWall;
				}
				else if (entityModelMutable.Type == EntityType.ArmyCamp)
				{
					animationModel = GameConfigs.Get<AnimationModel>(AnimationType.BuildingBlastCamp);
					prefab = View.BlastArmyCamp;
				}
				else
				{
					// Sizes 2 to 5 are mapped; any other size leaves the model null, so no blast
					// appears.
					switch (entityView.Size)
					{
						case 2:
							animationModel = GameConfigs.Get<AnimationModel>(AnimationType.BuildingBlast2x2);
							prefab = View.Blast2x2;
							break;
						case 3:
							animationModel = GameConfigs.Get<AnimationModel>(AnimationType.BuildingBlast3x3);
							prefab = View.Blast3x3;
							break;
						case 4:
							animationModel = GameConfigs.Get<AnimationModel>(AnimationType.BuildingBlast4x4);
							prefab = View.Blast4x4;
							break;
						case 5:
							animationModel = GameConfigs.Get<AnimationModel>(AnimationType.BuildingBlast5x5);
							prefab = View.Blast5x5;
							break;
					}
				}
    
				// The offset uses the footprint size, so for example a 3x3 building's blast is
				// placed by its size rather than at its bare coordinates.
				Vector3 worldCoordinates =
					MapService.GetPositionWithOffset(entity.Coordinates, entityView.Size);

				if (animationModel != null)
				{
					View.SpawnWithPrefab(id, animationModel.Path, worldCoordinates, prefab);
				}
			}
		}

		private void UnitDestroyed(int id)
		{
			UnitRuntimeData unitRuntimeData = UnitMutableModels.GetByID(id);

			if (unitRuntimeData != null)
			{
				Coordinate coordinates = unitRuntimeData.Coordinate;
				Vector3 worldCoordinates = MapService.GetPosition(coordinates);
    
				AnimationModel animationModel = GameConfigs.Get<AnimationModel>(AnimationType.UnitDied);
				
				if (animationModel != null)
				{
					View.SpawnWithPrefab(id, animationModel.Path, worldCoordinates, View.UnitDeath);
				}
			}
		}

		private void HandleUnitDetonatedSignal(GameEntity gameEntity)
		{
			UnitRuntimeData unitRuntimeData = UnitMutableModels.GetByID(gameEntity.ID);
			
			if (unitRuntimeData != null)
			{
				// The data lookup uses the runtime data's EntityId, not the ID the event carries,
				// and only Bomber units get a blast.
				UnitData unitData = UnitDatas.GetByID(unitRuntimeData.EntityId);
				
				if (unitData.Type != EntityType.Bomber)
				{
					return;
				}
				
				Coordinate coordinates = unitRuntimeData.Coordinate;
				Vector3 worldCoordinates = MapService.GetPosition(coordinates);
    
				AnimationModel animationModel = GameConfigs.Get<AnimationModel>(AnimationType.BomberBlast);
				
				if (animationModel != null)
				{
					// The effect is still keyed by the event's entity ID.
					View.SpawnWithPrefab(gameEntity.ID, animationModel.Path, worldCoordinates, View.Bomber);
				}
			}
		}
	}
}
